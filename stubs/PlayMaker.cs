// Stand-in for PlayMaker's PlayMakerFSM: events sent to state machines are only recorded.
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public void SendEvent(string eventName) { Engine.Record("fsm " + name + " " + eventName); }

	public static void BroadcastEvent(string eventName) { Engine.Record("fsm * " + eventName); }
}
