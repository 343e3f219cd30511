/*
 * When export is ticked, Start writes the TypeScript definitions that the generator builds from
 * the executing assembly for "ZALVETIX.Common.Scripting.API" to a .d.ts file on the desktop,
 * overwriting any file already there.
 */
using System.IO;
using UnityEngine;

using ZALVETIX.Common.Scripting.TypeDefinitions;
using System.Reflection;

public class TypeExporter : MonoBehaviour
{
	public bool export;

	// Start is called before the first frame update
	void Start()
	{
		if (export)
		{
			var definitionsPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), "ZALVETIX_TypeScriptDefinitions.d.ts");
			var definitions = Generator.GenerateDefinitions(Assembly.GetExecutingAssembly(), "ZALVETIX.Common.Scripting.API");
			File.WriteAllText(definitionsPath, definitions);
		}
	}
}
