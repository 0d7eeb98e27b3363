/*
 * A track button that plays the button sound and passes its trackNum to the pane on touch.
 */
using UnityEngine;

public class TrackSelectButton: Touchable {
    public TrackSelectPane control;
    public int trackNum;

    public override void OnTouchDown() {
        AudioControl.instance.Play(SoundType.Button);
        control.TrackSelectAction(trackNum);
    }
}
