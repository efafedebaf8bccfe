using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

/*
    * A stand-in for the update server, which can't be had here. It listens on this machine only and
    * answers the update check from the newest versions that it is started with.
    */

namespace UpdateServer
{
    public class Server
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<String, Version> newest = new Dictionary<String, Version>();

        //prefix is a loopback address such as http://127.0.0.1:8089/, each app is APP=VERSION.
        public Server(String prefix, IEnumerable<String> apps)
        {
            listener.Prefixes.Add(prefix);
            foreach (String app in apps)
            {
                String[] pair = app.Split('=');
                newest[pair[0]] = new Version(pair[1]);
            }
        }

        public static void Main(String[] args)
        {
            new Server(args[0], args.Skip(1)).Start();
            Console.WriteLine("Update server listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    //The listener was stopped.
                    return;
                }
                Answer(context);
            }
        }

        //Answers "-1" when the asked version is the newest or the app is not listed, else the newest version.
        private void Answer(HttpListenerContext context)
        {
            String body = "Update server";
            if (context.Request.Url.AbsolutePath == "/Software/checkVersion.php")
            {
                Version asked;
                Version listed;
                if (!Version.TryParse(context.Request.QueryString["v"], out asked))
                {
                    context.Response.StatusCode = 400;
                    body = "Bad version";
                }
                else if (newest.TryGetValue(context.Request.QueryString["a"] ?? "", out listed) && asked < listed)
                    body = listed.ToString();
                else
                    body = "-1";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
