// Stand-in of the CPS host (Motorola.CommonTool), which cannot be had: the language-string service,
// a table of strings by language and key that the host fills.
using System.Collections.Generic;
namespace Motorola.CommonTool.ResourceManager
{
    public interface IResourceService
    {
        string GetString(string key, string language);
    }
    public class ResourceServiceSingleton : IResourceService
    {
        private static readonly ResourceServiceSingleton instance = new ResourceServiceSingleton();
        public static IResourceService LanguageResource() => instance;
        public static Dictionary<(string Language, string Key), string> Strings { get; } = new Dictionary<(string Language, string Key), string>();
        public string GetString(string key, string language) => Strings.GetValueOrDefault((language, key));
    }
}
