#:project ../src/RemoteOpAchievementFix.csproj
#:property PublishAot=false
// BepInEx's part: find the [BepInPlugin] class, create it, and call its Awake().
using System.Reflection;
using BepInEx;

var type = Assembly.Load("RemoteOpAchievementFix").GetTypes().First(t => t.IsDefined(typeof(BepInPlugin)));
var plugin = type.GetCustomAttribute<BepInPlugin>()!;
Console.WriteLine($"[Info   :   BepInEx] Loading [{plugin.name} {plugin.version}]");
// Awake is found only as a non-public instance method, and it runs on a new instance.
type.GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(Activator.CreateInstance(type), null);
