/*
 * Wraps an error message in a SoapException through a helper, with fixed actor and code "1000"
 * strings and a server fault code.
 */
using System.Web.Services.Protocols;
namespace priteTor
{
    public class CapturingError
    {
         public static SoapException throwErrMsg(string tErrMsg)
         {
             SoapExceptionHelper.MySoapException se = new SoapExceptionHelper.MySoapException();
             SoapException Soap_se = se.RaiseException("DALBERO", tErrMsg, "1000", "DALBERO", SoapExceptionHelper.MySoapException.FaultCode.Server);
             return Soap_se;
         }
        
    }
}
