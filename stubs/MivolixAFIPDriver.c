/*
 * STAND-IN for MivolixAFIPDriver, the native AFIP driver library, and for AFIP's login (WSAA)
 * and upload services behind it.
 *
 * Neither the library nor AFIP's services can be had here. This library has the exports that
 * src/MivolixAFIPDriver.cs declares, with their calling pattern (a null buffer first to learn a
 * length, then the buffer, filled with at most the given length and a terminating NUL), and
 * simulates the services inside itself, with no network:
 *   - the certificate (a PKCS#12 .pfx) must exist and open with its password, checked with the
 *     openssl command line; the login ticket for the service is made from the certificate's
 *     subject and the time;
 *   - the upload is checked as AFIP's service would (representadoCuit of 11 digits, a fileName,
 *     a base64 presentacionDataHandler); a bad one gets a SOAP fault whose faultstring says
 *     what is wrong; a good one is stored, decoded, in the folder named by the environment
 *     variable MIVOLIX_AFIP_STORAGE, and answered with the next transaction number, kept in
 *     that folder (transaction.txt).
 */
#include <ctype.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define SUCCESS                   0
#define ERR_CERT_NOT_FOUND        1
#define ERR_CERT_INVALID_PASSWORD 4
#define ERR_WSAA_URL_EMPTY        7
#define ERR_WSAA_SERVICE_EMPTY    8
#define ERR_INVALID_BUFFER_SIZE   10
#define ERR_WS_URL_EMPTY          12
#define ERR_SOAP_INVALID          13
#define ERR_INTERNAL_CODE         99

#define TEXT 1024

static char g_wsaa[TEXT], g_cert[TEXT], g_pass[TEXT], g_service[TEXT], g_ws[TEXT];
static char g_proxy[TEXT], g_proxy_user[TEXT], g_headers[TEXT];
static int g_security;
static char *g_reply, *g_log;

static void set_text(char *dst, const char *src)
{
    snprintf(dst, TEXT, "%s", src ? src : "");
}

static void log_append(const char *fmt, ...)
{
    va_list ap;
    size_t old = g_log ? strlen(g_log) : 0;
    int n;

    va_start(ap, fmt);
    n = vsnprintf(NULL, 0, fmt, ap);
    va_end(ap);
    g_log = realloc(g_log, old + n + 2);
    va_start(ap, fmt);
    vsnprintf(g_log + old, n + 1, fmt, ap);
    va_end(ap);
    strcat(g_log, "\n");
}

/* Copies text into the caller's buffer following the driver's pattern. */
static int give(const char *text, char *out, int out_length, int *final_length)
{
    int n = text ? (int)strlen(text) : 0;

    if (final_length == NULL || out_length < 0) return ERR_INVALID_BUFFER_SIZE;
    if (out == NULL) { *final_length = n; return SUCCESS; }
    if (n > out_length) n = out_length;
    if (n > 0) memcpy(out, text, n);
    out[n] = '\0';
    *final_length = n;
    return SUCCESS;
}

static void shell_quote(char *out, const char *s)
{
    char *o = out;
    *o++ = '\'';
    for (; *s && o - out < TEXT * 4 - 6; s++) {
        if (*s == '\'') { memcpy(o, "'\\''", 4); o += 4; } else *o++ = *s;
    }
    *o++ = '\'';
    *o = '\0';
}

/* The text of the first <tag>…</tag> in xml (any namespace prefix), or NULL. */
static char *element_text(const char *xml, const char *tag)
{
    char open[128], close[128];
    const char *b, *e;
    char *r;

    snprintf(open, sizeof open, "%s>", tag);
    snprintf(close, sizeof close, "</%s>", tag);
    for (b = strstr(xml, open); b; b = strstr(b + 1, open)) {
        if (b > xml && (b[-1] == '<' || b[-1] == ':')) break;
    }
    if (b == NULL || (e = strstr(b, close)) == NULL) return NULL;
    b += strlen(open);
    r = malloc(e - b + 1);
    memcpy(r, b, e - b);
    r[e - b] = '\0';
    return r;
}

static int base64_value(int c)
{
    if (c >= 'A' && c <= 'Z') return c - 'A';
    if (c >= 'a' && c <= 'z') return c - 'a' + 26;
    if (c >= '0' && c <= '9') return c - '0' + 52;
    if (c == '+') return 62;
    if (c == '/') return 63;
    return -1;
}

/* Decodes base64 (white space ignored); returns the length, or -1 when it is not base64. */
static long base64_decode(const char *in, unsigned char *out)
{
    long n = 0;
    int bits = 0, acc = 0, pad = 0;

    for (; *in; in++) {
        int v;
        if (isspace((unsigned char)*in)) continue;
        if (*in == '=') { pad++; continue; }
        if (pad || (v = base64_value(*in)) < 0) return -1;
        acc = (acc << 6) | v;
        bits += 6;
        if (bits >= 8) { bits -= 8; out[n++] = (unsigned char)((acc >> bits) & 0xFF); }
    }
    if (pad > 2 || (bits >= 6)) return -1;
    return n;
}

static void reply_fault(const char *text)
{
    const char *fmt = "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body><soap:Fault>"
                      "<faultcode>soap:Client</faultcode><faultstring>%s</faultstring></soap:Fault></soap:Body></soap:Envelope>";
    free(g_reply);
    g_reply = malloc(strlen(fmt) + strlen(text) + 1);
    sprintf(g_reply, fmt, text);
}

/* ---------------------------------------------------------------- exports */

void GetAFIPVersion(char *output_buffer)
{
    if (output_buffer) strcpy(output_buffer, "MivolixAFIPDriver stand-in 1.0 (simulated WSAA and upload services)");
}

void SetWSAA(const char *url) { set_text(g_wsaa, url); }
void SetWSAACredentials(const char *certificate_path, const char *password) { set_text(g_cert, certificate_path); set_text(g_pass, password); }
void SetWSAAService(const char *service_name) { set_text(g_service, service_name); }
void SetWSUrl(const char *url) { set_text(g_ws, url); }
void SetSecurity(int version) { g_security = version; }
void SetWebProxy(const char *proxy_url, const char *proxy_username, const char *proxy_password)
{
    set_text(g_proxy, proxy_url);
    set_text(g_proxy_user, proxy_username);
    (void)proxy_password;
}
void AddSOAPHeader(const char *soap_header)
{
    if (strlen(g_headers) + strlen(soap_header ? soap_header : "") + 2 < TEXT) {
        strcat(g_headers, soap_header ? soap_header : "");
        strcat(g_headers, "\n");
    }
}

/* Signs in with the certificate and answers the upload request as AFIP's service would. */
int SendSOAP(const char *soap)
{
    char dir[] = "/tmp/mivolix-afip-XXXXXX", qcert[TEXT * 4], qdir[TEXT * 4], cmd[TEXT * 10], subject[TEXT] = "";
    char *cuit = NULL, *file_name = NULL, *data = NULL;
    const char *storage = getenv("MIVOLIX_AFIP_STORAGE");
    struct stat st;
    unsigned char *bytes = NULL;
    long length, transaction = 0;
    time_t now = time(NULL);
    char generation[32], expiration[32];
    unsigned long token = 2166136261UL;
    const char *p;
    FILE *f;
    int rc = SUCCESS;

    free(g_log); g_log = NULL;
    free(g_reply); g_reply = NULL;
    log_append("* WSAA: %s (service: %s)", g_wsaa, g_service);
    log_append("* WS: %s", g_ws);
    log_append("* Headers:\n%s* TLS: %d", g_headers, g_security);
    log_append("* Proxy: %s%s%s", g_proxy[0] ? g_proxy : "(none)", g_proxy_user[0] ? " user " : "", g_proxy_user);
    log_append("> Request:\n%s", soap ? soap : "");

    if (g_cert[0] == '\0' || stat(g_cert, &st) != 0) { log_append("! Certificate not found: %s", g_cert); return ERR_CERT_NOT_FOUND; }
    if (g_wsaa[0] == '\0') return ERR_WSAA_URL_EMPTY;
    if (g_service[0] == '\0') return ERR_WSAA_SERVICE_EMPTY;
    if (g_ws[0] == '\0') return ERR_WS_URL_EMPTY;
    if (soap == NULL || strstr(soap, "Envelope") == NULL || strstr(soap, "upload>") == NULL) return ERR_SOAP_INVALID;

    /* Login: the certificate must open with its password; the ticket comes from its subject. */
    if (mkdtemp(dir) == NULL) return ERR_INTERNAL_CODE;
    shell_quote(qcert, g_cert);
    shell_quote(qdir, dir);
    setenv("MIVOLIX_AFIP_CERT_PASSWORD", g_pass, 1);
    snprintf(cmd, sizeof cmd, "openssl pkcs12 -in %s -passin env:MIVOLIX_AFIP_CERT_PASSWORD -nokeys -clcerts -out %s/cert.pem >/dev/null 2>&1"
             " && openssl x509 -in %s/cert.pem -noout -subject", qcert, qdir, qdir);
    f = popen(cmd, "r");
    if (f == NULL || fgets(subject, sizeof subject, f) == NULL) rc = ERR_CERT_INVALID_PASSWORD;
    if (f && pclose(f) != 0) rc = ERR_CERT_INVALID_PASSWORD;
    unsetenv("MIVOLIX_AFIP_CERT_PASSWORD");
    snprintf(cmd, sizeof cmd, "rm -rf %s", qdir);
    if (system(cmd) != 0) log_append("! Could not remove %s", dir);
    if (rc != SUCCESS) { log_append("! Certificate does not open with its password"); return rc; }
    subject[strcspn(subject, "\r\n")] = '\0';
    strftime(generation, sizeof generation, "%Y-%m-%dT%H:%M:%S", localtime(&now));
    now += 12 * 3600;
    strftime(expiration, sizeof expiration, "%Y-%m-%dT%H:%M:%S", localtime(&now));
    for (p = subject; *p; p++) token = (token ^ (unsigned char)*p) * 16777619UL;
    for (p = generation; *p; p++) token = (token ^ (unsigned char)*p) * 16777619UL;
    log_append("< WSAA loginTicketResponse: <source>%s</source><service>%s</service><generationTime>%s</generationTime>"
               "<expirationTime>%s</expirationTime><token>%08lx</token>", subject, g_service, generation, expiration, token & 0xFFFFFFFFUL);

    /* Upload */
    cuit = element_text(soap, "representadoCuit");
    file_name = element_text(soap, "fileName");
    data = element_text(soap, "presentacionDataHandler");
    if (cuit == NULL || strlen(cuit) != 11 || strspn(cuit, "0123456789") != 11) {
        reply_fault("representadoCuit invalido: debe tener 11 digitos");
    } else if (file_name == NULL || file_name[0] == '\0' || strchr(file_name, '/') != NULL) {
        reply_fault("fileName invalido");
    } else if (data == NULL || (bytes = malloc(strlen(data) + 1)) == NULL || (length = base64_decode(data, bytes)) <= 0) {
        reply_fault("presentacionDataHandler invalido: se espera el archivo en base64");
    } else if (storage == NULL || stat(storage, &st) != 0 || !S_ISDIR(st.st_mode)) {
        reply_fault("Servicio de presentaciones no disponible");
    } else {
        char path[TEXT * 2];
        snprintf(path, sizeof path, "%s/transaction.txt", storage);
        if ((f = fopen(path, "r")) != NULL) { if (fscanf(f, "%ld", &transaction) != 1) transaction = 0; fclose(f); }
        transaction++;
        snprintf(path, sizeof path, "%s/%ld_%s", storage, transaction, file_name);
        if ((f = fopen(path, "wb")) == NULL || fwrite(bytes, 1, length, f) != (size_t)length) {
            if (f) fclose(f);
            reply_fault("Servicio de presentaciones no disponible");
        } else {
            fclose(f);
            snprintf(path, sizeof path, "%s/transaction.txt", storage);
            if ((f = fopen(path, "w")) != NULL) { fprintf(f, "%ld\n", transaction); fclose(f); }
            g_reply = malloc(512);
            snprintf(g_reply, 512, "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                     "<ns2:uploadResponse xmlns:ns2=\"http://domain.presentacion.seti.osiris.afip.gov/\"><return>%ld</return>"
                     "</ns2:uploadResponse></soap:Body></soap:Envelope>", transaction);
        }
    }
    log_append("< Reply:\n%s", g_reply);
    free(cuit); free(file_name); free(data); free(bytes);
    return SUCCESS;
}

int ReceivedSOAP(char *out_buffer, int out_buffer_length, int *out_buffer_final_length)
{
    return give(g_reply, out_buffer, out_buffer_length, out_buffer_final_length);
}

int GetVerboseTransfer(char *out_buffer, int out_buffer_length, int *out_buffer_final_length)
{
    return give(g_log, out_buffer, out_buffer_length, out_buffer_final_length);
}
