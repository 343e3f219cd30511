/*
 * Publishes host types and one function into a Jint engine as global JavaScript names, so scripts
 * reach game features through those names. Each TypeReference lets scripts read a type's static
 * members and construct it with new. AddApis binds feature classes, AddTypes value and object
 * types, and AddMethods a plain function. The three calls are independent, and each SetValue
 * overwrites any global already bound to that name, so a later binding with a clashing name wins.
 */
using Assets._Project.Scripts.Common.Scripting.Behaviours;
using Jint;
using Jint.Runtime.Interop;
using ZALVETIX.Common.Scripting;
using ZALVETIX.Common.Scripting.API.Assets;
using ZALVETIX.Common.Scripting.API.Events;
using ZALVETIX.Common.Scripting.API.Input;
using ZALVETIX.Common.Scripting.API.Interfaces;
using ZALVETIX.Common.Scripting.API.Objects;
using ZALVETIX.Common.Scripting.API.Utility;
using ZALVETIX.Common.Scripting.API.Utility.Debug;
using ZALVETIX.Common.Scripting.API.Web;

namespace Assets._Project.Scripts.Common.Scripting.Mix
{

    public class JavascriptApiHandler
    {

        /// <summary>
        /// Script names mostly match the type names; Behaviour maps to FenvotecBehaviour, and
        /// Physics, UI and Random are spelled with full namespaces so the API types are the ones
        /// bound.
        /// </summary>
        public static void AddApis(Engine engine)
        {
            engine.SetValue("Asset", TypeReference.CreateTypeReference(engine, typeof(Asset)));
            engine.SetValue("Audio", TypeReference.CreateTypeReference(engine, typeof(Audio)));
            engine.SetValue("Behaviour", TypeReference.CreateTypeReference(engine, typeof(FenvotecBehaviour)));
            engine.SetValue("Debug", TypeReference.CreateTypeReference(engine, typeof(Debug)));
            engine.SetValue("Input", TypeReference.CreateTypeReference(engine, typeof(Input)));
            engine.SetValue("Menu", TypeReference.CreateTypeReference(engine, typeof(Menu)));
            engine.SetValue("Fenvotec", TypeReference.CreateTypeReference(engine, typeof(Fenvotec)));
            engine.SetValue("Physics", TypeReference.CreateTypeReference(engine, typeof(ZALVETIX.Common.Scripting.API.Physics.Physics)));
            engine.SetValue("Player", TypeReference.CreateTypeReference(engine, typeof(Player)));
            engine.SetValue("Primitive", TypeReference.CreateTypeReference(engine, typeof(Primitive)));
            engine.SetValue("UI", TypeReference.CreateTypeReference(engine, typeof(ZALVETIX.Common.Scripting.API.Interfaces.UI)));
            engine.SetValue("Video", TypeReference.CreateTypeReference(engine, typeof(Video)));
            engine.SetValue("Web", TypeReference.CreateTypeReference(engine, typeof(Web)));
            engine.SetValue("Event", TypeReference.CreateTypeReference(engine, typeof(Event)));
            engine.SetValue("Effect", TypeReference.CreateTypeReference(engine, typeof(Effect)));
            engine.SetValue("LiveData", TypeReference.CreateTypeReference(engine, typeof(LiveData)));
            engine.SetValue("Coroutine", TypeReference.CreateTypeReference(engine, typeof(Coroutine)));
            engine.SetValue("Random", TypeReference.CreateTypeReference(engine, typeof(ZALVETIX.Common.Scripting.API.Utility.Random)));
        }

        /// <summary>
        /// Animation maps to FenvotecAnimation, and KeyCode binds Unity's key enum itself, so
        /// scripts name keys by its members.
        /// </summary>
        public static void AddTypes(Engine engine)
        {
            engine.SetValue("Vector", TypeReference.CreateTypeReference(engine, typeof(Vector)));
            engine.SetValue("FenvotecObject", TypeReference.CreateTypeReference(engine, typeof(FenvotecObject)));
            engine.SetValue("KeyCode", TypeReference.CreateTypeReference(engine, typeof(UnityEngine.KeyCode)));
            engine.SetValue("Color", TypeReference.CreateTypeReference(engine, typeof(Color)));
            engine.SetValue("MxBehaviour", TypeReference.CreateTypeReference(engine, typeof(MxBehaviour)));
            engine.SetValue("Animation", TypeReference.CreateTypeReference(engine, typeof(FenvotecAnimation)));

        }

        /// <summary>
        /// debug is a lowercase global function, separate from the Debug type because script names
        /// are case-sensitive; Jint converts the script argument to a CLR object before
        /// Debugging.Debug receives it.
        /// </summary>
        public static void AddMethods(Engine engine)
        {
            engine.SetValue("debug", new System.Action<object>((obj) =>
            {
                Debugging.Debug(obj);
            }));
        }
    }
}
