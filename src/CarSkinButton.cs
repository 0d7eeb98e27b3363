/*
 * On touch, plays the button sound and asks the car select pane to apply and remember this
 * button's skin.
 */
using UnityEngine;

 
public class CarSkinButton : Touchable
{
	public CarSelectPane control;
	public int skinNum;

	public override void OnTouchDown()
	{
		AudioControl.instance.Play(SoundType.Button);
		control.ChangeSkinAction(skinNum);
	}
}
