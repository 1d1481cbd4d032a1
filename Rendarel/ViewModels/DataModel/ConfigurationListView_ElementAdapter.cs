/*
 * Represents one row of a configuration browser: a configuration file, a folder, or the ".." entry
 * that leads up a level. The constructor splits the path once to get the parent path and the
 * folder name. Name, LeftIcon and TargetPath are computed on each read from the configuration and
 * the IsBackFolder flag, so setting that flag later changes all three.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Applica.Resources;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.ViewModels;

namespace Rendarel.ViewModels.DataModel
{
    public class ConfigurationListView_ElementAdapter : BaseViewModel
    {
        #region [Private Properties]

        private string fileName;
        private string folderName;

        #endregion

        #region [Public Properties]

        /// <summary>
        /// Flag that determines if the concrete object belongs to the type of configuration or the type of folder.
        /// </summary>
        public bool IsFolder { get { return Configuration == null; } }

        /// <summary>
        /// Flag that determines if the concrete object corresponds to a back folder.
        /// </summary>
        public bool IsBackFolder { get; set; }

        /// <summary>
        /// Flag that determines if the concrete object corresponds to the root folder.
        /// </summary>
        public bool IsRootFolder { get; set; }

        /// <summary>
        /// Flag that determines if the concrete object can be deleted or not.
        /// </summary>
        public bool CanDelete { get; private set; }

        /// <summary>
        /// Path of the referenced object.
        /// </summary>
        public string Path { get; }
        public string ParentPath { get; }
        /// <summary>
        /// For a back folder this drops the last segment of ParentPath: path "/a/b/c" gives
        /// ParentPath "/a/b", so TargetPath is "/a". Any other row returns its own Path.
        /// </summary>
        public string TargetPath
        {
            get
            {
                string separator = ParentPath.Split('/').Last();
                if (!IsBackFolder)
                    return Path;
                return ParentPath.LastIndexOf("/" + separator) < 0 ? ParentPath : ParentPath.Substring(0, ParentPath.LastIndexOf("/" + separator));
            }
        }
        /// <summary>
        /// A file row shows the configuration name captured at construction, a folder row its last
        /// path segment, and a back folder "..".
        /// </summary>
        public string Name
        {
            get
            {
                if (!IsFolder)
                    return fileName;
                if (!IsBackFolder)  
                    return folderName;
                
                return "..";
            }
        }

        /// <summary>
        /// Version of the configuration if the object corresponds
        /// to a configuration.
        /// </summary>
        public string Version { get { return Configuration?.Info.Version; } }
        /// <summary>
        /// For folders Version is null, so the text is the label followed by a single space.
        /// </summary>
        public string TextVersion { get { return ApplicaStrings.Version + " " + Version; } }

        /// <summary>
        /// Path of the icon.
        /// </summary>
        public string LeftIcon
        {
            get
            {
                // The back folder test comes first, so a back folder row gets the parent icon
                // rather than the folder icon.
                if (IsBackFolder)
                    return Constants.CONFIGURATION_LIST_BACK_FOLDER_ICON;
                else if (!IsFolder)
                    return Constants.CONFIGURTION_LIST_FILE_ICON;
                return Constants.CONFIGURTION_LIST_FOLDER_ICON;
            }
        }

        /// <summary>
        /// Concrete configuration file type if the object corresponds
        /// to a configuration.
        /// </summary>
        public ConfigurationType Type { get; private set; }

        /// <summary>
        /// Configuration object.
        /// </summary>
        public Configuration Configuration { get; }

        /// <summary>
        /// A function that receive an instance of <see cref="ConfigurationListView_ElementAdapter"/> and return
        /// a map between the name of the action for the menu and then action itself.
        /// </summary>
        public Func<ConfigurationListView_ElementAdapter, Dictionary<string, Action<ConfigurationListView_ElementAdapter>>> GetMenuActions { get; set; }

        #endregion

        #region [Constructors]
        public ConfigurationListView_ElementAdapter(string path, Configuration configuration, ConfigurationType type)
        {
            // Rejects null, empty or whitespace paths with ArgumentNullException.
            if (string.IsNullOrWhiteSpace(path))
                throw new ArgumentNullException(nameof(path));

            this.Path = path;
            Type = type;
            Configuration = configuration;
            // Takes the last segment after '/'. ParentPath is the text before "/" plus that
            // segment, so "/a/b/c" yields "/a/b".
            string separator = path.Split('/').Last();
            ParentPath = path.LastIndexOf("/" + separator) < 0 ? path : path.Substring(0, path.LastIndexOf("/" + separator));
            // A null configuration makes the row a folder for its whole life, since Configuration
            // cannot change after construction.
            if (Configuration == null)
                folderName = separator;
            else
                fileName = Configuration.Name;
        }

        #endregion
    }
}
