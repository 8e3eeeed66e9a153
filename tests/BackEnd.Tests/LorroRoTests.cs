/*
 * Runs the LorroRo program as a separate dotnet process in a temporary working directory and
 * checks how it edits a tool list XML file. The tests cover adding a tool, updating one found by
 * name, and refusing to run without the file. xUnit builds a new instance for each test, so each
 * test gets its own directory, which Dispose deletes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using Xunit;

namespace BackEnd.Tests
{
    public class LorroRoTests : IDisposable
    {
        private const string Original =
            "<Tools>" +
            "<Tool RequiresLicense=\"True\" Category=\"Admin\" ServerOnly=\"False\" Parameters=\"False\"><DisplayName>Zeta</DisplayName><Description>Z</Description><Executable>z.exe</Executable></Tool>" +
            "<Tool RequiresLicense=\"True\" Category=\"Admin\" ServerOnly=\"False\" Parameters=\"False\"><DisplayName>Mid</DisplayName><Description>M</Description><Executable>m.exe</Executable></Tool>" +
            "</Tools>";

        private readonly string _dir = Directory.CreateTempSubdirectory().FullName;

        // On Linux CommonDocuments is empty, so the program's path is one file name in its working directory.
        private string ConfigPath => Path.Combine(_dir, "PrilaRio, Inc\\DNAFusion\\AldaLinConfig.xml");

        public void Dispose() => Directory.Delete(_dir, true);

        private int Run(params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { WorkingDirectory = _dir };
            // The first argument is the program's own assembly, so dotnet runs it as an app.
            start.ArgumentList.Add(typeof(LorroRo.ToolNode).Assembly.Location);
            foreach (var arg in args)
            {
                start.ArgumentList.Add(arg);
            }

            using (var process = Process.Start(start))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private XmlElement[] Tools()
        {
            var doc = new XmlDocument();
            doc.Load(ConfigPath);
            return doc.DocumentElement.ChildNodes.Cast<XmlElement>().ToArray();
        }

        [Fact]
        public void NewToolIsAppendedAndBackupHoldsPreviousFile()
        {
            File.WriteAllText(ConfigPath, Original);

            Assert.Equal(0, Run("-dn=Alpha", "-ds=First", "-e=alpha.exe", "-c=Utilities", "-rl=False", "-so"));

            var tool = Tools().Last();
            Assert.Equal(3, Tools().Length);
            // Attributes in order RequiresLicense, Category, ServerOnly, Parameters: -rl=False,
            // -c=Utilities, True from the bare -so, and Parameters left at False.
            Assert.Equal("False|Utilities|True|False", string.Join("|", tool.Attributes.Cast<XmlAttribute>().Select(a => a.Value)));
            Assert.Equal("Alpha|First|alpha.exe", string.Join("|", tool.ChildNodes.Cast<XmlNode>().Select(n => n.InnerText)));
            // The .bak file beside the config holds the file as it was before the change.
            Assert.Equal(Original, File.ReadAllText(Path.ChangeExtension(ConfigPath, ".bak")));
        }

        [Fact]
        public void UpdateFoundByLookupNameRenamesKeepsEmptyValuesAndSorts()
        {
            File.WriteAllText(ConfigPath, Original);

            // -l names the tool to update; -st sorts by display name, so the renamed Beta moves
            // ahead of Mid.
            Assert.Equal(0, Run("-l=Zeta", "-dn=Beta", "-c=Tools", "-rl=False", "-st"));

            var tools = Tools();
            Assert.Equal(new[] { "Beta", "Mid" }, tools.Select(t => t["DisplayName"].InnerText));
            // Description and Executable, not given on the command line, keep their old values.
            Assert.Equal("Z|z.exe|Tools", tools[0]["Description"].InnerText + "|" + tools[0]["Executable"].InnerText + "|" + tools[0].GetAttribute("Category"));
        }

        [Fact]
        public void MissingFileExitsWithOneAndWritesNothing()
        {
            Assert.Equal(1, Run("-dn=Alpha"));
            // Nothing is created, not even a backup.
            Assert.Empty(Directory.GetFileSystemEntries(_dir));
        }
    }
}
