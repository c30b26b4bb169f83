using System.ServiceModel;

namespace BriveNex.AFIP_wsaa
{
    [ServiceContract(Namespace = "http://wsaa.view.sua.dvadac.desein.afip.gov")]
    public interface LoginCMS
    {
        [OperationContract(Action = "")]
        [return: MessageParameter(Name = "loginCmsReturn")]
        string loginCms(string in0);
    }

    /// <summary>
    /// WCF client of AFIP's login service, WSAA (production): takes the signed login request
    /// (CMS in base64) and returns the login ticket XML.
    /// </summary>
    public class LoginCMSClient : ClientBase<LoginCMS>, LoginCMS
    {
        public LoginCMSClient() : this("https://wsaa.afip.gov.ar/ws/services/LoginCms")
        {
        }

        protected LoginCMSClient(string url)
            : base(new BasicHttpBinding(BasicHttpSecurityMode.Transport), new EndpointAddress(url))
        {
        }

        public string loginCms(string in0)
        {
            return Channel.loginCms(in0);
        }
    }
}

namespace BriveNex.AFIP_wsaa_test
{
    /// <summary>
    /// WCF client of AFIP's login service, WSAA (homologation).
    /// </summary>
    public class LoginCMSClient : AFIP_wsaa.LoginCMSClient
    {
        public LoginCMSClient() : base("https://wsaahomo.afip.gov.ar/ws/services/LoginCms")
        {
        }
    }
}
