/*
 * Event-system handler interface whose implementers receive a parameterless HasChanged
 * notification.
 */
using UnityEngine;

namespace UnityEngine.EventSystems
{
	public interface IHasChanged : IEventSystemHandler
	{
		void HasChanged();
	}
}
