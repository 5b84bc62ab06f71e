// Stand-in for Authentication.Authentication of the video gateway's vendor SDK (not in this source).
// The program only creates one; the login itself (digest or basic) is done by Http.HttpClient.
namespace Authentication
{
    public class Authentication
    {
    }
}
