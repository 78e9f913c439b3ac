// Stand-in for the nend ad banner plugin: there is no ad network here, so the banner only keeps
// whether it is shown (its object's active state) and whether it is paused.
using UnityEngine;

namespace NendUnityPlugin.AD
{
	public class NendAdBanner : MonoBehaviour
	{
		bool paused;

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}

		public void Pause()
		{
			paused = true;
		}

		public void Resume()
		{
			paused = false;
		}
	}
}
