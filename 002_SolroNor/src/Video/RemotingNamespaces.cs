// Namespaces of the video server client named in using directives (FendevikDbLogActionUser.cs,
// SettingsAutoReports.cs); no type of them is used, the client itself is SolroNor.Video.TcpVideo.
namespace Fendevik.Remoting.Client { }
namespace Fendevik.Vidio.Remoting.Client { }
namespace SolroNor.Data.Remoting { }
