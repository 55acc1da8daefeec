using System.Collections.Generic;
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

        /// <summary>
        /// A module's own references (020's Selnetix.FC8864.Protocol) must stand beside the client too,
        /// or the module throws FileNotFoundException when it first uses them; framework assemblies
        /// (signed by Microsoft, netstandard too) come with the framework.
        /// </summary>
        [Fact]
        public void EveryAssemblyAModuleReferences_StandsBesideTheClient()
        {
            string testDir = Path.GetDirectoryName(typeof(ModuleTests).Assembly.Location);
            string clientDir = Path.GetFullPath(Path.Combine(testDir, "../../../../../052_SelnetixYKTWindows/bin", new DirectoryInfo(testDir).Parent.Name, "net48"));
            var frameworkTokens = new[] { "b77a5c561934e089", "b03f5f7f11d50a3a", "31bf3856ad364e35", "cc7b13ffcd2ddd51" };
            var pending = new Queue<string>(XDocument.Load(Path.Combine(clientDir, "CurrentPath/Windows/MenuConfig.xml")).Root.Elements("Type")
                .Select(t => (string)t.Attribute("Control")).Where(c => c != null).Select(c => c.Split(',')[1].Trim()));
            var seen = new HashSet<string>(pending);
            var missing = new List<string>();
            while (pending.Count > 0)
            {
                string name = pending.Dequeue();
                string path = new[] { ".dll", ".exe" }.Select(e => Path.Combine(clientDir, name + e)).FirstOrDefault(File.Exists);
                if (path == null)
                {
                    missing.Add(name);
                    continue;
                }
                using (var pe = new PEReader(File.OpenRead(path)))
                {
                    var md = pe.GetMetadataReader();
                    foreach (var reference in md.AssemblyReferences.Select(md.GetAssemblyReference))
                    {
                        var key = md.GetBlobBytes(reference.PublicKeyOrToken);
                        string token = string.Concat(key.Length == 8 ? key.Select(b => b.ToString("x2")) : new string[0]);
                        string referenceName = md.GetString(reference.Name);
                        if (!frameworkTokens.Contains(token) && seen.Add(referenceName))
                        {
                            pending.Enqueue(referenceName);
                        }
                    }
                }
            }
            Assert.Empty(missing);
        }
    }
}
