using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Xml.Linq;
using FrameworkClasses.Common;
using FrameworkClasses.ModuleBase;
using XUtils.Infos;
using XUtils.Resources;
using Xunit;

namespace Tests.Program
{
    /// <summary>
    /// The configs the program reads at start (embedded in Module), loaded as FrameworkCommon.Init loads them.
    /// The task tree class holds a WPF colour, so its XML is read by the element names of its serializer attributes,
    /// and the task classes are looked up in the assemblies' metadata (their types need the WPF runtime).
    /// </summary>
    [Collection("Licence")]     // sets the static user
    public class ProgramConfigTests
    {
        [Fact]
        public void EmbeddedConfigsParseAndEveryTaskClassExists()
        {
            ConfigMain config = ResourceHelper.GetXmlFileAsClass<ConfigMain>("AppConfigs/ConfigModule/ConfigModuleZrakCZ.xml", "Module");
            Assert.NotNull(config.App.AppActivation);
            Assert.NotEmpty(config.enItems);

            XDocument tasks = XDocument.Load(new MemoryStream(ResourceHelper.GetLocalFileAsBytes("AppConfigs/ConfigTasks/ConfigTasksZrak.xml", Assembly.Load("Module"))));
            var taskItems = tasks.Root.Elements("Sections").Elements("Section").Elements("Groups").Elements("Group")
                .Elements("Blocks").Elements("Block").Elements("Items").Elements("Task").ToList();
            Assert.Equal(15, taskItems.Count);
            Assert.All(taskItems, t => Assert.Null(t.Attribute("SubTask")));

            // Unactivated install (user None): every task but Validity is disabled by its Ident, Validity stays reachable.
            InfoUserStatic.Info.Reset();
            Assert.All(taskItems, t => Assert.Equal(((string)t.Attribute("Class")).EndsWith("TaskValidityMain"), ModuleMainBase.IsInEnabledItem(config, (string)t.Attribute("Ident"))));

            foreach (XElement task in taskItems)
            {
                string cls = (string)task.Attribute("Class");
                string[] fields = FieldsOf(cls.StartsWith("FrameworkClasses") ? "FrameworkMain.dll" : "Module.dll", cls);
                Assert.True(fields != null, cls);
                Assert.Contains("TaskEntries", fields);
                Assert.Contains("TaskInternalName", fields);
            }
        }

        static string[] FieldsOf(string dll, string fullName)
        {
            using (PEReader pe = new PEReader(File.OpenRead(Path.Combine(AppContext.BaseDirectory, dll))))
            {
                MetadataReader md = pe.GetMetadataReader();
                foreach (TypeDefinitionHandle h in md.TypeDefinitions)
                {
                    TypeDefinition t = md.GetTypeDefinition(h);
                    if (md.GetString(t.Namespace) + "." + md.GetString(t.Name) == fullName)
                        return t.GetFields().Select(f => md.GetString(md.GetFieldDefinition(f).Name)).ToArray();
                }
            }
            return null;
        }
    }
}
