/*
 * Contract that runs a named coroutine and exposes it as a Task.
 */
using System.Collections;
using System.Threading.Tasks;

namespace UnityGLTF
{
	public interface IAsyncCoroutineHelper
	{
		Task RunAsTask (IEnumerator coroutine, string name);
	}
}
