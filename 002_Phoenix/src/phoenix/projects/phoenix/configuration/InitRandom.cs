/*
 * Seeds Unity's random generator from the system tick count on Awake.
 */
using UnityEngine;

namespace phoenix.projects.phoenix.configuration
{
	class InitRandom: MonoBehaviour
	{
		void Awake()
		{
			Random.InitState(System.Environment.TickCount);
		}
	}
}
