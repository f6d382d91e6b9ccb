// Stand-in: the Unity and DOTween namespaces that src/ imports but takes no type from (TextMeshPro,
// Unity UI, SceneManagement, Networking, DOTween's plug-in options). Compiled into src/'s library,
// where an empty namespace resolves.
namespace TMPro { }
namespace UnityEngine.UI { }
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Networking { }
namespace DG.Tweening.Plugins.Options { }
