/*
 * Declares a property attribute that carries a display name, an optional tooltip and a horizontal
 * indent. It also declares serializable UnityEvent subclasses with fixed argument types, because
 * concrete subclasses are what Unity's serializer can store and show in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

namespace I2
{
	public class RenameAttribute : PropertyAttribute
	{  
		public readonly string 		Name;
		public readonly string 		Tooltip;
		public readonly int 		HorizSpace;
		
		public RenameAttribute( int hspace, string name, string tooltip=null )
		{
			Name = name;
			Tooltip = tooltip;
			HorizSpace = hspace;
		}
		
		/// <summary>
		/// Without an indent argument, HorizSpace is zero.
		/// </summary>
		public RenameAttribute( string name, string tooltip=null )
		{
			Name = name;
			Tooltip = tooltip;
			HorizSpace = 0;
		}
	}
}

namespace I2.MiniGames
{
	[System.Serializable] public class UnityEventString : UnityEvent<string>  {}
	[System.Serializable] public class UnityEventInt : UnityEvent<int>        {}   
	[System.Serializable] public class UnityEventFloat : UnityEvent<float>    {}   
	[System.Serializable] public class UnityEventAudioClip : UnityEvent<AudioClip, float>    {}
	[System.Serializable] public class UnityEventTransform : UnityEvent<Transform> {}
	[System.Serializable] public class UnityEventTreasureHunt : UnityEvent<MiniGame_Reward> {}
}
