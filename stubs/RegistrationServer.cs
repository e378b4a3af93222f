// Stand-in for the vendor's registration server: refuses every licence request, appends
// referrals to FOLDER/referrals.txt, serves FOLDER's files. Arguments: PREFIX FOLDER
using System.IO;
using System.Net;
using System.Text;
using System.Web;

class RegistrationServer
{
    static void Main(string[] args)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(args[0]);
        listener.Start();
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            string file = args[1] + context.Request.Url.AbsolutePath;
            byte[] reply = Encoding.UTF8.GetBytes("REFUSED");
            if (context.Request.HttpMethod == "GET")
            {
                reply = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                context.Response.StatusCode = File.Exists(file) ? 200 : 404;
            }
            else if (file.EndsWith("/referral"))
            {
                string form = new StreamReader(context.Request.InputStream).ReadToEnd();
                File.AppendAllText(args[1] + "/referrals.txt", HttpUtility.UrlDecode(form) + "\n");
                reply = Encoding.UTF8.GetBytes("OK|");
            }
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }
}
