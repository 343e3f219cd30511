/*
 * Shows one script's thumbnail, name, author and description in four assigned UI fields, and keeps
 * the script and its local flag on the tile.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALVETIX.Common.Scripting;

namespace Assets._Project.Scripts.Common.UI
{
    public class ScriptTile : MonoBehaviour
    {
        public RawImage thumbnail;
        public Text title;
        public Text author;
        public Text description;

        public Script script;

        private bool isLocalScript;

        public void SetScript(Script script, bool isLocalScript)
        {
            this.script = script;
            this.isLocalScript = isLocalScript;

            // A null script blanks the tile: the texture is dropped and every text is emptied, so
            // a reused tile keeps nothing from its last script.
            if (script == null)
            {
                thumbnail.texture = null;
                title.text = "";
                author.text = "";
                description.text = "";
            }
            else
            {
                thumbnail.texture = script.Thumbnail;
                title.text = script.Name;
                author.text = script.Author;
                description.text = script.Description;
            }
        }

        public void RunScript()
        {
        }
    }
}
