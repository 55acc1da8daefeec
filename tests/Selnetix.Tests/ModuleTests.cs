using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Xml.Linq;
using Xunit;

namespace Selnetix.Tests
{
    /// <summary>
    /// 052's YKTFrameworkWindow opens one page per Type of its MenuConfig.xml that names a Control
    /// ("class, assembly"). Creating a control is WPF, so here each named class is looked up in the
    /// metadata of the module assembly that the build copies beside the client.
    /// </summary>
    public class ModuleTests
    {
        [Fact]
        public void EveryModuleTheMenuConfigNames_StandsBesideTheClient_AsAnIModuleControl()
        {
            string testDir = Path.GetDirectoryName(typeof(ModuleTests).Assembly.Location);
            string clientDir = Path.GetFullPath(Path.Combine(testDir, "../../../../../052_SelnetixYKTWindows/bin", new DirectoryInfo(testDir).Parent.Name, "net48"));
            var controls = XDocument.Load(Path.Combine(clientDir, "CurrentPath/Windows/MenuConfig.xml")).Root.Elements("Type")
                .Select(t => (string)t.Attribute("Control")).Where(c => c != null).ToList();
            Assert.Equal(6, controls.Count);
            foreach (var control in controls)
            {
                string[] names = control.Split(',').Select(n => n.Trim()).ToArray();
                using (var pe = new PEReader(File.OpenRead(Path.Combine(clientDir, names[1] + ".dll"))))
                {
                    var md = pe.GetMetadataReader();
                    var type = md.TypeDefinitions.Select(md.GetTypeDefinition)
                        .Single(t => md.GetString(t.Namespace) + "." + md.GetString(t.Name) == names[0]);
                    Assert.Contains(type.GetInterfaceImplementations().Select(i => md.GetInterfaceImplementation(i).Interface),
                        h => h.Kind == HandleKind.TypeReference && md.GetString(md.GetTypeReference((TypeReferenceHandle)h).Name) == "IModuleControl");
                }
            }
        }
    }
}
