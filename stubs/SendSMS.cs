// STAND-IN for the SMS gateway's client library: the services only construct it and call nothing on it.
namespace SendSMS
{
    public class SMS
    {
    }
}
