// Stand-in for the video server (see RemotingServer.cs): command line entry.
using System;
using System.Threading;

namespace VideoServer
{
    static class Program
    {
        /// <summary>
        /// VideoServer.exe [--port 8090] [--uri Remoting] [--user admin] [--password admin] [--stream-port 0]
        ///                 [--timezone id] [--data file] ["camera;1;name;ip" | "clip;id;camera;begin;end;file" ...]
        /// </summary>
        static void Main(string[] args)
        {
            string user = "admin", password = "admin", uri = "Remoting", data = null, tz = null;
            int port = 8090, streamPort = 0;
            var lines = new System.Collections.Generic.List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[++i]); break;
                    case "--uri": uri = args[++i]; break;
                    case "--user": user = args[++i]; break;
                    case "--password": password = args[++i]; break;
                    case "--stream-port": streamPort = int.Parse(args[++i]); break;
                    case "--timezone": tz = args[++i]; break;
                    case "--data": data = args[++i]; break;
                    default: lines.Add(args[i]); break;
                }
            }
            var server = new RemotingServer(user, password) { StreamPort = streamPort };
            if (tz != null)
                server.TimeZone = TimeZoneInfo.FindSystemTimeZoneById(tz);
            if (data != null)
                server.Load(data);
            lines.ForEach(server.Add);
            Console.WriteLine("Video server stand-in: {0} ({1} cameras, {2} clips)", server.Start(port, uri), server.Cameras.Count, server.Clips.Count);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
