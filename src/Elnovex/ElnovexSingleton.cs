using UnityEngine;

namespace Elnovex
{
    /*! \brief Base of the game's managers: one instance of T, reached as ElnovexSingleton<T>.Instance. */
    public class ElnovexSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
		/// <summary> /// The instance that awoke first. Null until one awakes. /// </summary>
		public static T Instance { get; private set; }

		/// <summary> \brief Registers the first instance. A later one destroys itself, so only one is ever used. </summary>
		protected virtual void Awake()
		{
			if (Instance == null)
			{
				Instance = this as T;
			}
			else if (Instance != this)
			{
				Destroy(gameObject);
			}
		}
    }
}
