/*
 * Holds a mix script's metadata, source text and line-offset data as loaded from a manifest. The
 * Name setter strips every character the platform rejects in file names, so a stored name never
 * contains them; the other properties store values as given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Assets._Project.Scripts.Common.Entities;
using UnityEngine;

namespace ZALVETIX.Common.Scripting
{
    public class Script
    {
        public string Id { get; set; }

        public Texture2D Thumbnail { get; set; }

        public string ThumbnailPath { get; set; }

        public string Javascript { get; set; }

        private string name;

        public string ScriptUrl { get; set; }

        public string ManifestUrl { get; set; }

        public string Name
        {
            get { return name; }
            set { name = GetFileSafeName(value); }
        }

        public string Description { get; set; }

        public string Author { get; internal set; }

        public int Version { get; internal set; }

        public String[] Includes { get; set; }

        public bool Blocked { get; set; }

        public ModerationStatus ModerationStatus { get; set; }

        /// <summary>
        /// Removes each invalid character one by one, so "my:mix" becomes "mymix" wherever ':' is
        /// invalid. A null value throws on the first Replace.
        /// </summary>
        private static string GetFileSafeName(string value)
        {
            foreach (char character in Path.GetInvalidFileNameChars())
            {
                value = value.Replace(string.Format("{0}", character), "");
            }

            return value;
        }

        public DateTime LastAccessed { get; set; }

        /// <summary>
        /// Line at which the mix's own code begins once include text is prepended ahead of it.
        /// </summary>
        public int LineScriptStartsAt { get; internal set; }

        public Dictionary<int, string> LineEachFileStartsAt { get; internal set; }
    }
}
