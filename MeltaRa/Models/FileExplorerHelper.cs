/*
 * Holds the folder names, extensions without their dot, and icon paths that FileExplorer and
 * ExtensionToIconSourceConverter use. The fields are writable, so a change affects every later
 * lookup.
 */
namespace MeltaRa.Models
{
    public static class FileExplorerHelper
    {
        public static string DocumentsFolderName = "Documents";
        public static string ReportFolderName = "Reports";
        public static string ModelFolderName = "Models";
        public static string ImageFolderName = "DS-2 Images";

        public static string InitValuesFileExtension = "civ";
        public static string InitValuesFileIcon = "Images/ext_civ.png";

        public static string DefaultFileIcon = "Images/ext_default.png";

        public static string ReportFileExtension = "rep";
        public static string ReportFileIcon = "Images/ext_rep.png";
    }
}
