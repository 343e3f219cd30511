/*
 * Serializable data shapes for mix records: GalleryModel wraps a list of GalleryMixModel entries
 * plus a count, and MixModel describes a single mix with more fields.
 */
using System;
using System.Collections.Generic;
using Assets._Project.Scripts.Common.Entities;

namespace ZALVETIX.Common.Scripting
{
    [Serializable]
    public class GalleryMixModel
    {
        public string id;
        public string name;
        public string description;
        public bool shared;
        public int revision;
        public string userId;
        public string nickname;
        /// <summary>
        /// includes is one string here, while MixModel keeps includes as a string array;
        /// moderationStatus is likewise an int here but a ModerationStatus in MixModel.
        /// </summary>
        public string includes;
        public string thumbnail;
        public string mixScript;
        public int moderationStatus;
        public string moderationMessage;
        public bool blocked;
    }
	


    [Serializable]
    public class GalleryModel
    {
        public List<GalleryMixModel> items;
        /// <summary>
        /// A separate count that is not derived from items here.
        /// </summary>
        public int total;
    }



    [Serializable]
    public class MixModel
    {
        public string id;
        public string name;
        public string fileName;
        public string[] includes;
        public string description;
        public string nickname;
        public int revision;
        public string thumbnail;
        public bool shared;
        public string userId;
        public string apiServiceBaseUri;
        public string[] targets;
        public string manifestUrl;
        public bool blocked;
        public ModerationStatus moderationStatus;

        /// <summary>
        /// These two fields hold line data: an int position and a map from int keys to strings.
        /// </summary>
        public int lineScriptStartsAt;
        public Dictionary<int, string> lineEachFileStartsAt;
    }
}
