/*
 * Loads a fixed XML configuration file from the shared common documents folder once, when the
 * object is built, then lets callers find, add, update and sort its Tool elements in memory before
 * writing the file back. The constructor records whether the load succeeded. Every public
 * operation checks that flag and returns false or null without doing anything when it is not set.
 * FindTool is the shared lookup: HasTool wraps it, and AddOrUpdateTool uses it to choose between
 * creating a new Tool element and editing an existing one. Changes stay in Doc until SaveFile is
 * called, which first copies the current file to a .bak file beside it.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace LorroRo
{
    /// <summary>
    /// class that handles AldaLinConfig.xml file
    /// </summary>
    public class DnaToolConfig
    {
        /// <summary>
        /// Full path to the configuration file, fixed at construction from the common documents
        /// folder and a relative path under it.
        /// </summary>
        private string XmlPath { get; }

        public XmlDocument Doc { get; }
        /// <summary>
        /// Holds the exception message when loading throws; it stays null when the file is missing
        /// or loads without error.
        /// </summary>
        public string LastErrorMessage { get; private set; }

        /// <summary>
        /// Set once by the constructor; when false, every public method returns false or null
        /// without touching Doc or the file.
        /// </summary>
        private readonly bool _isLoaded;

        public DnaToolConfig()
        {
            XmlPath = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
                "PrilaRio, Inc\\DNAFusion\\AldaLinConfig.xml");

            Doc = new XmlDocument();
            // Loading runs last because LoadConfiguration reads both XmlPath and Doc, which must
            // already be set.
            _isLoaded = LoadConfiguration();
        }

        /// <summary>
        /// saves the file
        /// </summary>
        public bool SaveFile()
        {
            var isSaved = false;
            if (_isLoaded)
            {
                var bakPath = Path.ChangeExtension(XmlPath, ".bak");
                // The file as it stands on disk is copied first, overwriting any earlier .bak, so
                // the previous contents survive the save.
                File.Copy(XmlPath, bakPath, true);
                Doc.Save(XmlPath);
                isSaved = true;
            }

            return isSaved;
        }

        /// <summary>
        /// Sorts the tools element alphabetically by DisplayName
        /// </summary>
        public bool SortTools()
        {
            var isSorted = false;

            if (_isLoaded)
            {
                // Collects every Tool element anywhere in the document and orders them by the text
                // of each one's first DisplayName child, using the default string comparer.
                var nodes = Doc.SelectNodes("//Tool").Cast<XmlNode>()
                    .OrderBy(element =>
                        element.SelectSingleNode("DisplayName").InnerText).ToList();

                // empty out existing nodes and append new nodes from LINQ
                Doc.DocumentElement.RemoveAll();
                // Appending moves each collected node back under the root in sorted order; after
                // RemoveAll, which clears the root's children and attributes, the root holds only
                // these Tool elements.
                foreach (var node in nodes)
                {
                    Doc.DocumentElement.AppendChild(node);
                }

                isSorted = true;
            }

            return isSorted;
        }

        /// <summary>
        /// Loads the tool configuration file
        /// </summary>
        private bool LoadConfiguration()
        {
            var isLoaded = false;

            // A missing file is not an error here: the method returns false and leaves
            // LastErrorMessage unset.
            if (File.Exists(XmlPath))
            {
                try
                {
                    // Any exception from reading or parsing is caught, so construction does not
                    // throw on a bad file; the message is kept in LastErrorMessage.
                    Doc.Load(XmlPath);
                    isLoaded = true;
                }
                catch (Exception ex)
                {
                    LastErrorMessage = ex.Message;
                }
            }

            return isLoaded;
        }

        /// <summary>
        /// Determines if tool configuration file has supplied tool display name
        /// </summary>
        public bool HasTool(string displayName)
        {
            var hasTool = false;

            if (_isLoaded)
            {
                hasTool = FindTool(displayName) != null;
            }

            return hasTool;
        }

        /// <summary>
        /// Finds the XML node of tool element
        /// </summary>
        public XmlNode FindTool(string displayName)
        {
            XmlNode toolNode = null;

            if (_isLoaded)
            {
                // A null name is compared as an empty string, so it matches a Tool whose
                // DisplayName element is empty.
                var name = displayName ?? string.Empty;
                // Returns the first Tool in document order that has any DisplayName child whose
                // text equals the name exactly and case-sensitively; returns null when none
                // matches.
                toolNode = Doc.SelectNodes("//Tool").Cast<XmlNode>()
                    .FirstOrDefault(tool => tool.SelectNodes("DisplayName").Cast<XmlNode>()
                        .Any(item => item.InnerText == name));
            }

            return toolNode;
        }

        /// <summary>
        /// Adds or updates a tool node in ToolConfig XML document
        /// </summary>
        public bool AddOrUpdateTool(ToolNode node)
        {
            var isUpdated = false;

            if (_isLoaded)
            {
                // A non-empty LookupName picks the entry to find, which allows a rename:
                // LookupName "Old" with DisplayName "New" finds the Tool named "Old" and sets its
                // DisplayName to "New".
                string displayName = string.IsNullOrEmpty(node.LookupName) ? node.DisplayName : node.LookupName;
                var toolNode = FindTool(displayName);
                // No match means a new Tool element is built; otherwise the existing one is edited
                // in place.
                if (toolNode == null)
                {
                    // A new tool gets four attributes and three child elements, with Parameters
                    // always written as False.
                    toolNode = Doc.CreateElement("Tool");

                    // add attributes
                    var requiresLicenseAttribute = Doc.CreateAttribute("RequiresLicense");
                    requiresLicenseAttribute.Value = node.RequiresLicense;
                    toolNode.Attributes?.Append(requiresLicenseAttribute);

                    var categoryAttribute = Doc.CreateAttribute("Category");
                    categoryAttribute.Value = node.Category;
                    toolNode.Attributes?.Append(categoryAttribute);

                    var serverOnlyAttribute = Doc.CreateAttribute("ServerOnly");
                    serverOnlyAttribute.Value = node.ServerOnly ? "True" : "False";
                    toolNode.Attributes?.Append(serverOnlyAttribute);

                    var parametersAttribute = Doc.CreateAttribute("Parameters");
                    parametersAttribute.Value = "False";
                    toolNode.Attributes?.Append(parametersAttribute);

                    // add display name
                    var itemNode = Doc.CreateElement("DisplayName");
                    itemNode.InnerText = node.DisplayName;
                    toolNode.AppendChild(itemNode);

                    // add description
                    itemNode = Doc.CreateElement("Description");
                    itemNode.InnerText = node.Description;
                    toolNode.AppendChild(itemNode);

                    // add executable
                    itemNode = Doc.CreateElement("Executable");
                    itemNode.InnerText = node.Executable;
                    toolNode.AppendChild(itemNode);

                    // The new Tool goes after the root's last child; when the root is empty,
                    // LastChild is null and InsertAfter places it first, so it becomes the only
                    // child.
                    Doc.DocumentElement.InsertAfter(toolNode, Doc.DocumentElement.LastChild);

                    isUpdated = true;
                }
                else
                {
                    //update the tool
                    toolNode.Attributes["RequiresLicense"].Value = node.RequiresLicense;
                    toolNode.Attributes["Category"].Value = node.Category;
                    toolNode.Attributes["ServerOnly"].Value = node.ServerOnly ? "True" : "False";

                    // Child elements are overwritten only when the new value is non-empty, so an
                    // argument left off the command line keeps the stored text; the loop adds no
                    // child element that the Tool lacks.
                    foreach (XmlNode item in toolNode.ChildNodes)
                    {
                        switch (item.Name)
                        {
                            case "DisplayName":
                                if (!string.IsNullOrEmpty(node.DisplayName))
                                {
                                    item.InnerText = node.DisplayName;
                                }

                                break;

                            case "Description":
                                if (!string.IsNullOrEmpty(node.Description))
                                {
                                    item.InnerText = node.Description;
                                }

                                break;

                            case "Executable":
                                if (!string.IsNullOrEmpty(node.Executable))
                                {
                                    item.InnerText = node.Executable;
                                }

                                break;
                        }
                    }

                    isUpdated = true;
                }
            }


            // The result is true whenever the document is loaded, for both an add and an update;
            // nothing reaches disk until SaveFile.
            return isUpdated;
        }
    }
}
