/*
 * Awake creates the UI Root prefab and, in debug builds only, a Reporter prefab, then hides the
 * navigation bar. Start gets the kernel and resolves Application.
 */
using UnityEngine;
using Ninject;
using Planet.Perfomance;

namespace Planet
{
	public class InjectionRoot : MonoBehaviour
    {
        void Awake()
        {
            Object root = Instantiate(Resources.Load("Prefabs/UI Root"));
            // Renaming drops the "(Clone)" suffix that Instantiate adds.
            root.name = "UI Root";
            if (Debug.isDebugBuild)
            {
                Object reporter = Instantiate(Resources.Load("Prefabs/Reporter"));
                reporter.name = "Reporter";
            }
            ImmersiveModeEnabler.HideNavigationBar();
        }

		public void Start()
		{
            ApplicationInjector.get().Get<Application>();
        }
    }
}
