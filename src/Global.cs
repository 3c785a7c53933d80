/*
 * Creates one EventDispatcher on first access and returns that same instance on every later
 * access.
 */
using UnityEngine;

public class Global
{
	private static EventDispatcher _eventDispatcher;
	
	public static EventDispatcher eventDispatcher
	{
		get
		{
			if(_eventDispatcher == null)
			{
				_eventDispatcher = new EventDispatcher();
			}
			
			return _eventDispatcher;
		}
	}
}
