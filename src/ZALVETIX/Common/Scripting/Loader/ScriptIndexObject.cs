namespace ZALVETIX.Common.Scripting.Loader {
    using System;

    /// <summary>
    /// Root of the menu index, with one entry per project in menuItems.
    /// </summary>
    [Serializable]
    public class ScriptIndexObject {
        public MixModel[] menuItems;
    }

    /// <summary>
    /// Public fields, because Unity serialisation works on fields, not properties.
    /// </summary>
    [Serializable]
    public class ScriptObject {
        public string title; //The name of the project
        public string[] includes; //File dependencies other than the main .ts file
        public string description; // a brief description of this mix
        public string author; // The author of this file could be a gh ref
        public string version; // This is the author version NOT the MIC version
        public string thumbnail; // a URI to the thumb nail to display
        public string filename; // the ts file that is to be compiled this is the main one
    }
}
