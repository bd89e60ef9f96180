/*
 * Holds a pickup icon whose split between black cover and icon is set through BlackValue01;
 * TimeValue is only stored.
 */
using UnityEngine;

public class PickupItem : MonoBehaviour 
{
	public PackedSprite _black;
	public PackedSprite _icon;
	public SpriteText _name;
	
	private float _blackValue01;
	private float _timeValue;
	
	public float TimeValue
	{
		get
		{
			return _timeValue;
		}
		
		set
		{
			_timeValue = value;
		}
	}	
	
	public float BlackValue01
	{
		get
		{
			return _blackValue01;
		}
		
		set
		{
			// The two truncations sum to 1: at 0.3 the black sprite keeps 0.3 and the icon 0.7.
			_blackValue01 = value;
			if (_black != null)
				_black.TruncateBottom(_blackValue01);
			_icon.TruncateTop(1.0f - _blackValue01);
		}
	}	
}
