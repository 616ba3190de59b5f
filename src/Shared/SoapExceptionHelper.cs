/*
 * Builds a SoapException whose detail element carries the error's number, message and source, so a
 * SOAP client can read them as XML rather than parse the message text.
 */
using System.Web.Services.Protocols;
using System.Xml;

namespace SoapExceptionHelper
{
    /// <summary>Builds the SoapException that the services hand to the caller.</summary>
    public class MySoapException
    {
        public enum FaultCode
        {
            Client = 0,
            Server = 1
        }

        public SoapException RaiseException(string uri, string errorMessage, string errorNumber, string errorSource, FaultCode code)
        {
            // FaultCode picks SOAP's client or server fault code.
            XmlQualifiedName faultCodeLocation = code == FaultCode.Client ? SoapException.ClientFaultCode : SoapException.ServerFaultCode;
            XmlDocument xmlDoc = new XmlDocument();
            // The root must carry SoapException.DetailElementName's name and namespace to be sent
            // as the fault's detail. Its Error child and the three fields below sit in the
            // caller's uri namespace.
            XmlNode rootNode = xmlDoc.CreateNode(XmlNodeType.Element, SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);
            XmlNode errorNode = xmlDoc.CreateNode(XmlNodeType.Element, "Error", uri);
            XmlNode errorNumberNode = xmlDoc.CreateNode(XmlNodeType.Element, "ErrorNumber", uri);
            errorNumberNode.InnerText = errorNumber;
            XmlNode errorMessageNode = xmlDoc.CreateNode(XmlNodeType.Element, "ErrorMessage", uri);
            errorMessageNode.InnerText = errorMessage;
            XmlNode errorSourceNode = xmlDoc.CreateNode(XmlNodeType.Element, "ErrorSource", uri);
            errorSourceNode.InnerText = errorSource;
            errorNode.AppendChild(errorNumberNode);
            errorNode.AppendChild(errorMessageNode);
            errorNode.AppendChild(errorSourceNode);
            rootNode.AppendChild(errorNode);
            // The uri also becomes the fault's actor.
            return new SoapException(errorMessage, faultCodeLocation, uri, rootNode);
        }
    }
}
