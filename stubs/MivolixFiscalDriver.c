/*
 * STAND-IN for MivolixFiscalDriver, the native driver library of the fiscal printer.
 *
 * The fiscal printer is a device that cannot be had here, and neither can its driver. This
 * library simulates one printer, with exactly the exports that PrinterCommunication declares.
 * Every answer is computed from the simulated printer's memory and the call's arguments.
 *
 * The printer's memory is the folder named by the environment variable MIVOLIX_PRINTER_MEMORY:
 *   identity.txt  the printer's identity, "name=value" lines: cuit, serial (factory, brand and
 *                 model codes, two characters each, then the number: EPEPAA0000000001) and pos
 *   journal.txt   written by the user: one line per daily closing, "Z date first last" (the Z
 *                 number, the date as yyyy-MM-dd, the first and the last document number);
 *                 lines starting with '#' are comments
 *   state.txt     written by the stand-in: one line per downloaded closing, "Z confirmed"
 *   key.pem, cert.pem  made once with the openssl command line; they sign the downloaded
 *                 reports as CMS messages in PEM form
 */
#include <ctype.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>

#define SUCCESS                 0x00000000
#define ERR_INVALID_PORT        0x05000001
#define ERR_NOT_CONNECTED       0x05000002
#define ERR_INVALID_PARAMETER   0x05000003
#define ERR_MEMORY              0x05000004
#define ERR_FILE_WRITE          0x05000005
#define ERR_SIGN                0x05000006
#define ERR_INVALID_BUFFER_SIZE 0x05000007
#define ERR_NOTHING_TO_DOWNLOAD 0x05000051

#define MAX_Z 10000
#define PATH_LEN 4096

typedef struct { int z, year, month, day, first, last; } closing_t;

static char g_port[256];
static int g_baudrate, g_timeout, g_connected, g_sequence;
static closing_t g_journal[MAX_Z];
static int g_journal_count;
static int g_downloaded[MAX_Z], g_confirmed[MAX_Z];
static char g_cuit[64], g_serial[64], g_pos[64];

static const char *memory_dir(void)
{
    const char *d = getenv("MIVOLIX_PRINTER_MEMORY");
    return d ? d : "";
}

static void memory_file(char *out, const char *name)
{
    snprintf(out, PATH_LEN, "%s/%s", memory_dir(), name);
}

static int is_number(const char *s)
{
    if (s == NULL || *s == '\0') return 0;
    for (; *s; s++) if (!isdigit((unsigned char)*s)) return 0;
    return 1;
}

/* Wraps a value in single quotes for /bin/sh. */
static void shell_quote(char *out, const char *s)
{
    char *o = out;
    *o++ = '\'';
    for (; *s && o - out < PATH_LEN - 6; s++) {
        if (*s == '\'') { memcpy(o, "'\\''", 4); o += 4; } else *o++ = *s;
    }
    *o++ = '\'';
    *o = '\0';
}

static int load_memory(void)
{
    char path[PATH_LEN], line[512];
    FILE *f;

    g_journal_count = 0;
    g_cuit[0] = g_serial[0] = g_pos[0] = '\0';
    memset(g_downloaded, 0, sizeof g_downloaded);
    memset(g_confirmed, 0, sizeof g_confirmed);

    memory_file(path, "identity.txt");
    if ((f = fopen(path, "r")) == NULL) return ERR_MEMORY;
    while (fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = '\0';
        if (strncmp(line, "cuit=", 5) == 0) snprintf(g_cuit, sizeof g_cuit, "%s", line + 5);
        if (strncmp(line, "serial=", 7) == 0) snprintf(g_serial, sizeof g_serial, "%s", line + 7);
        if (strncmp(line, "pos=", 4) == 0) snprintf(g_pos, sizeof g_pos, "%s", line + 4);
    }
    fclose(f);
    if (strlen(g_cuit) != 11 || strlen(g_serial) < 7) return ERR_MEMORY;

    memory_file(path, "journal.txt");
    if ((f = fopen(path, "r")) == NULL) return ERR_MEMORY;
    while (fgets(line, sizeof line, f) && g_journal_count < MAX_Z) {
        closing_t c;
        if (line[0] == '#') continue;
        if (sscanf(line, "%d %d-%d-%d %d %d", &c.z, &c.year, &c.month, &c.day, &c.first, &c.last) == 6
            && c.z > 0 && c.z < MAX_Z)
            g_journal[g_journal_count++] = c;
    }
    fclose(f);

    memory_file(path, "state.txt");
    if ((f = fopen(path, "r")) != NULL) {
        int z, confirmed;
        while (fscanf(f, "%d %d", &z, &confirmed) == 2) {
            if (z > 0 && z < MAX_Z) { g_downloaded[z] = 1; g_confirmed[z] = confirmed; }
        }
        fclose(f);
    }
    return SUCCESS;
}

static int save_state(void)
{
    char path[PATH_LEN];
    FILE *f;
    int z;

    memory_file(path, "state.txt");
    if ((f = fopen(path, "w")) == NULL) return ERR_MEMORY;
    for (z = 1; z < MAX_Z; z++)
        if (g_downloaded[z]) fprintf(f, "%d %d\n", z, g_confirmed[z]);
    fclose(f);
    return SUCCESS;
}

/* ---------------------------------------------------------------- exports */

int SetPort(const char *port)
{
    g_connected = 0;
    snprintf(g_port, sizeof g_port, "%s", port ? port : "");
    if (is_number(g_port)) return SUCCESS;
    if (strncmp(g_port, "lan:", 4) == 0 && g_port[4] != '\0') return SUCCESS;
    g_port[0] = '\0';
    return ERR_INVALID_PORT;
}

int SetBaudRate(int baudrate)
{
    g_baudrate = baudrate;
    return SUCCESS;
}

int SetTimeout(int timeout_ms)
{
    g_timeout = timeout_ms;
    return SUCCESS;
}

int Connect(void)
{
    struct stat st;
    g_connected = 0;
    if (g_port[0] == '\0') return ERR_INVALID_PORT;
    if (memory_dir()[0] == '\0' || stat(memory_dir(), &st) != 0 || !S_ISDIR(st.st_mode)) return ERR_NOT_CONNECTED;
    g_connected = 1;
    return SUCCESS;
}

static int ensure_certificate(void)
{
    char cert[PATH_LEN], key[PATH_LEN], qcert[PATH_LEN], qkey[PATH_LEN], cmd[4 * PATH_LEN];
    struct stat st;

    memory_file(cert, "cert.pem");
    memory_file(key, "key.pem");
    if (stat(cert, &st) == 0 && stat(key, &st) == 0) return SUCCESS;
    shell_quote(qcert, cert);
    shell_quote(qkey, key);
    snprintf(cmd, sizeof cmd, "openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj '/CN=Controlador Fiscal %s' "
             "-keyout %s -out %s >/dev/null 2>&1", g_serial, qkey, qcert);
    return system(cmd) == 0 ? SUCCESS : ERR_SIGN;
}

static void xml_date(FILE *f, const char *tag, const closing_t *c)
{
    fprintf(f, "    <%s>%04d-%02d-%02d</%s>\n", tag, c->year, c->month, c->day, tag);
}

/* Writes one report (type 905, 908 or 909) of the selected closings, signed, into folder. */
static int write_report(const char *folder, const char *prefix, int type, const char *title,
                        closing_t **sel, int count, const char *period_from, const char *period_to)
{
    char xml[PATH_LEN], name[PATH_LEN], pem[PATH_LEN + 8], cert[PATH_LEN], key[PATH_LEN], cmd[6 * PATH_LEN];
    char qxml[PATH_LEN], qpem[PATH_LEN], qcert[PATH_LEN], qkey[PATH_LEN];
    time_t now = time(NULL);
    struct tm *t = localtime(&now);
    FILE *f;
    int i, rc;

    memory_file(xml, "report.xml");
    if ((f = fopen(xml, "w")) == NULL) return ERR_MEMORY;
    fprintf(f, "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<informe>\n  <cabecera>\n");
    fprintf(f, "    <cuitEmisor>%s</cuitEmisor>\n", g_cuit);
    fprintf(f, "    <codigoFabricaCF>%.2s</codigoFabricaCF>\n", g_serial);
    fprintf(f, "    <codigoMarcaCF>%.2s</codigoMarcaCF>\n", g_serial + 2);
    fprintf(f, "    <codigoModeloCF>%.2s</codigoModeloCF>\n", g_serial + 4);
    fprintf(f, "    <numeroSerieCF>%s</numeroSerieCF>\n", g_serial + 6);
    fprintf(f, "    <numeroPuntoVenta>%s</numeroPuntoVenta>\n", g_pos);
    fprintf(f, "    <codigoTipoInfRep>%d</codigoTipoInfRep>\n", type);
    if (type == 905) {
        fprintf(f, "    <rangoEncontrado>\n  ");
        xml_date(f, "fechaZDesde", sel[0]);
        fprintf(f, "  ");
        xml_date(f, "fechaZHasta", sel[count - 1]);
        fprintf(f, "      <numeroZDesde>%d</numeroZDesde>\n      <numeroZHasta>%d</numeroZHasta>\n    </rangoEncontrado>\n",
                sel[0]->z, sel[count - 1]->z);
    } else {
        xml_date(f, "fechaDesde", sel[0]);
        xml_date(f, "fechaHasta", sel[count - 1]);
    }
    fprintf(f, "  </cabecera>\n  <cierres>\n");
    for (i = 0; i < count; i++) {
        fprintf(f, "    <cierreZ><numeroZ>%d</numeroZ><fechaZ>%04d-%02d-%02d</fechaZ><primerDocumento>%d</primerDocumento>"
                "<ultimoDocumento>%d</ultimoDocumento><cantidadDocumentos>%d</cantidadDocumentos></cierreZ>\n",
                sel[i]->z, sel[i]->year, sel[i]->month, sel[i]->day, sel[i]->first, sel[i]->last, sel[i]->last - sel[i]->first + 1);
    }
    fprintf(f, "  </cierres>\n</informe>\n");
    fclose(f);

    /* Layout read by Model and WinFormMain: prefix 0-4, CUIT 6-16, serial from 18, date at 35-42. */
    snprintf(name, sizeof name, "%s_%s_%s_%04d%02d%02d_%02d%02d%02d_%d-%d_%d.pem", prefix, g_cuit, g_serial,
             t->tm_year + 1900, t->tm_mon + 1, t->tm_mday, t->tm_hour, t->tm_min, t->tm_sec,
             sel[0]->z, sel[count - 1]->z, ++g_sequence);
    snprintf(pem, sizeof pem, "%s/%s", folder, name);

    memory_file(cert, "cert.pem");
    memory_file(key, "key.pem");
    shell_quote(qxml, xml);
    shell_quote(qpem, pem);
    shell_quote(qcert, cert);
    shell_quote(qkey, key);
    snprintf(cmd, sizeof cmd, "openssl cms -sign -nodetach -binary -outform PEM -in %s -signer %s -inkey %s -out %s >/dev/null 2>&1",
             qxml, qcert, qkey, qpem);
    rc = system(cmd);
    remove(xml);
    if (rc != 0) return ERR_SIGN;

    strcat(pem, ".txt");
    if ((f = fopen(pem, "w")) == NULL) return ERR_FILE_WRITE;
    fprintf(f, "%s\nDesde: %s\nHasta: %s\n", title, period_from, period_to);
    fclose(f);
    return SUCCESS;
}

/*
 * from and to are ddMMyy dates or Z numbers (fewer than 6 digits); both empty download the
 * pending period: the closings not downloaded yet.
 */
int Download(const char *from, const char *to, const char *folder)
{
    static closing_t *sel[MAX_Z];
    char period_from[32], period_to[32];
    int i, count = 0, rc, lo = 0, hi = 0;
    int pending = (from == NULL || *from == '\0') && (to == NULL || *to == '\0');
    int by_date = 0;
    struct stat st;

    if (!g_connected) return ERR_NOT_CONNECTED;
    if (folder == NULL || stat(folder, &st) != 0 || !S_ISDIR(st.st_mode)) return ERR_FILE_WRITE;
    if (!pending) {
        if (!is_number(from) || !is_number(to)) return ERR_INVALID_PARAMETER;
        if (strlen(from) == 6 && strlen(to) == 6) {
            /* ddMMyy turned into yyyyMMdd numbers for the comparison */
            by_date = 1;
            lo = (2000 + atoi(from + 4)) * 10000 + ((from[2] - '0') * 10 + from[3] - '0') * 100 + (from[0] - '0') * 10 + from[1] - '0';
            hi = (2000 + atoi(to + 4)) * 10000 + ((to[2] - '0') * 10 + to[3] - '0') * 100 + (to[0] - '0') * 10 + to[1] - '0';
        } else if (strlen(from) < 6 && strlen(to) < 6) {
            lo = atoi(from);
            hi = atoi(to);
        } else {
            return ERR_INVALID_PARAMETER;
        }
    }
    if ((rc = load_memory()) != SUCCESS) return rc;

    for (i = 0; i < g_journal_count; i++) {
        closing_t *c = &g_journal[i];
        int key = by_date ? c->year * 10000 + c->month * 100 + c->day : c->z;
        if (pending ? !g_downloaded[c->z] : (key >= lo && key <= hi)) sel[count++] = c;
    }
    if (count == 0) return ERR_NOTHING_TO_DOWNLOAD;

    if (pending) {
        snprintf(period_from, sizeof period_from, "%02d%02d%02d", sel[0]->day, sel[0]->month, sel[0]->year % 100);
        snprintf(period_to, sizeof period_to, "%02d%02d%02d", sel[count - 1]->day, sel[count - 1]->month, sel[count - 1]->year % 100);
    } else {
        snprintf(period_from, sizeof period_from, "%s", from);
        snprintf(period_to, sizeof period_to, "%s", to);
    }

    if ((rc = ensure_certificate()) != SUCCESS) return rc;
    if ((rc = write_report(folder, "F8010", 909, "F8010 - Documentos todos", sel, count, period_from, period_to)) != SUCCESS) return rc;
    if ((rc = write_report(folder, "F8011", 905, "F8011 - Resumen de totales", sel, count, period_from, period_to)) != SUCCESS) return rc;
    if ((rc = write_report(folder, "F8012", 908, "F8012 - Documentos A", sel, count, period_from, period_to)) != SUCCESS) return rc;

    for (i = 0; i < count; i++) g_downloaded[sel[i]->z] = 1;
    return save_state();
}

/* The downloaded closings up to Z number to (9999: all) are confirmed, that is marked to delete. */
int ConfirmDownload(const char *to)
{
    int z, rc, last;

    if (!g_connected) return ERR_NOT_CONNECTED;
    if (!is_number(to)) return ERR_INVALID_PARAMETER;
    if ((rc = load_memory()) != SUCCESS) return rc;
    last = atoi(to);
    for (z = 1; z < MAX_Z && z <= last; z++)
        if (g_downloaded[z]) g_confirmed[z] = 1;
    return save_state();
}

/* The printer's clock, yyyyMMddHHmmss: the machine's time. */
int GetDateTime(char *out_buffer, int out_buffer_length)
{
    time_t now = time(NULL);

    if (!g_connected) return ERR_NOT_CONNECTED;
    if (out_buffer == NULL || out_buffer_length < 15) return ERR_INVALID_BUFFER_SIZE;
    strftime(out_buffer, out_buffer_length, "%Y%m%d%H%M%S", localtime(&now));
    return SUCCESS;
}

static int last_document(void)
{
    int i, z = 0, last = 0;
    for (i = 0; i < g_journal_count; i++)
        if (g_journal[i].z > z) { z = g_journal[i].z; last = g_journal[i].last; }
    return last;
}

int GetLastDocumentNumber(const char *type, int *number)
{
    int rc;

    if (!g_connected) return ERR_NOT_CONNECTED;
    if (!is_number(type) || number == NULL) return ERR_INVALID_PARAMETER;
    if ((rc = load_memory()) != SUCCESS) return rc;
    *number = last_document();
    return SUCCESS;
}

/*
 * The date (yyyyMMdd) of the oldest downloaded closing not confirmed yet, and the number of the
 * last confirmed document. With nothing pending: the clock's date and the last document.
 */
int GetDownloadedWithoutConfirm(char *date_buffer, int date_buffer_length, int *last_confirmed_number)
{
    const closing_t *oldest = NULL;
    int i, rc, confirmed_z = 0;
    time_t now = time(NULL);

    if (!g_connected) return ERR_NOT_CONNECTED;
    if (date_buffer == NULL || date_buffer_length < 9) return ERR_INVALID_BUFFER_SIZE;
    if (last_confirmed_number == NULL) return ERR_INVALID_PARAMETER;
    if ((rc = load_memory()) != SUCCESS) return rc;

    *last_confirmed_number = 0;
    for (i = 0; i < g_journal_count; i++) {
        const closing_t *c = &g_journal[i];
        if (g_downloaded[c->z] && !g_confirmed[c->z] && (oldest == NULL || c->z < oldest->z)) oldest = c;
        if (g_confirmed[c->z] && c->z > confirmed_z) { confirmed_z = c->z; *last_confirmed_number = c->last; }
    }
    if (oldest == NULL) {
        strftime(date_buffer, date_buffer_length, "%Y%m%d", localtime(&now));
        *last_confirmed_number = last_document();
    } else {
        snprintf(date_buffer, date_buffer_length, "%04d%02d%02d", oldest->year, oldest->month, oldest->day);
    }
    return SUCCESS;
}
