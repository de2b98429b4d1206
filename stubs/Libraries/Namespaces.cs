// Stand-ins for the sound and sign-in libraries whose namespaces src/ only imports: nothing of them is
// called, so each namespace holds no more than a marker.
namespace Hellmade.Sound { internal static class Imported { } }

namespace DarkTonic.MasterAudio { internal static class Imported { } }

namespace GooglePlayGames { internal static class Imported { } }
