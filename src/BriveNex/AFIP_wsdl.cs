/*
 * WCF contract and clients for AFIP's presentation upload service: upload sends the access token
 * and sign, the CUIT being represented and one file, and returns a long from the service. The
 * production client fixes its address in its public constructor. The homologation client passes
 * its own address through the protected one, so both share one binding. The homologation namespace
 * mirrors the file type, and its upload copies that file into the production type before calling
 * the base.
 */
using System.ServiceModel;

namespace BriveNex.AFIP_wsdl
{
    /// <summary>
    /// One presentation for AFIP's upload service: the report's file name and its bytes.
    /// </summary>
    public class presentacionFileB2B
    {
        public string fileName { get; set; }
        public byte[] presentacionDataHandler { get; set; }
    }

    [ServiceContract(Namespace = "http://domain.presentacion.seti.osiris.afip.gov/")]
    public interface PresentacionProcessorMTOMService
    {
        [OperationContract(Action = "")]
        [return: MessageParameter(Name = "return")]
        long upload(string token, string sign, string representadoCuit, presentacionFileB2B presentacion);
    }

    /// <summary>
    /// WCF client of AFIP's upload service (production).
    /// </summary>
    public class PresentacionProcessorMTOMServiceClient : ClientBase<PresentacionProcessorMTOMService>, PresentacionProcessorMTOMService
    {
        public PresentacionProcessorMTOMServiceClient() : this("https://aws.afip.gov.ar/setiws/webservices/uploadPresentacionService")
        {
        }

        /// <summary>
        /// Transport security makes the channel HTTPS. MTOM sends the byte array as a binary
        /// attachment instead of base64 text, and the int.MaxValue limit lifts the default
        /// 65536-byte cap on replies.
        /// </summary>
        protected PresentacionProcessorMTOMServiceClient(string url)
            : base(new BasicHttpBinding(BasicHttpSecurityMode.Transport) { MessageEncoding = WSMessageEncoding.Mtom, MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(url))
        {
        }

        public long upload(string token, string sign, string representadoCuit, presentacionFileB2B presentacion)
        {
            return Channel.upload(token, sign, representadoCuit, presentacion);
        }
    }
}

namespace BriveNex.AFIP_wsdl_test
{
    public class presentacionFileB2B : AFIP_wsdl.presentacionFileB2B
    {
    }

    /// <summary>
    /// WCF client of AFIP's upload service (homologation).
    /// </summary>
    public class PresentacionProcessorMTOMServiceClient : AFIP_wsdl.PresentacionProcessorMTOMServiceClient
    {
        public PresentacionProcessorMTOMServiceClient() : base("https://awshomo.afip.gov.ar/setiws/webservices/uploadPresentacionService")
        {
        }

        /// <summary>
        /// This method hides the base upload rather than overriding it, so it is reached only
        /// through a variable typed as the homologation client.
        /// </summary>
        public long upload(string token, string sign, string representadoCuit, presentacionFileB2B presentacion)
        {
            // The service knows only the production type, so the file travels as one.
            AFIP_wsdl.presentacionFileB2B p = new AFIP_wsdl.presentacionFileB2B();
            p.fileName = presentacion.fileName;
            p.presentacionDataHandler = presentacion.presentacionDataHandler;
            return base.upload(token, sign, representadoCuit, p);
        }
    }
}
