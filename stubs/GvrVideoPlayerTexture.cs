// Stand-in for Google VR's video player texture: not its code, and no video is decoded or drawn. Init prepares
// the URL, Ready a frame later; playing advances CurrentPosition with time up to the media's duration, which
// the host gives in mediaDuration (milliseconds), and then the state is Ended.
using UnityEngine;

public class GvrVideoPlayerTexture : MonoBehaviour
{
	public enum VideoType { Dash, Other }
	public enum VideoPlayerState { Idle, Ready, Ended }

	public string videoURL;
	public string videoContentID;
	public VideoType videoType;
	public long mediaDuration;

	int preparedAt = -1;
	public VideoPlayerState PlayerState { get; private set; }
	public long CurrentPosition { get; private set; }
	public long VideoDuration => PlayerState == VideoPlayerState.Idle ? 0 : mediaDuration;
	public bool Playing { get; private set; }

	public void Init ()
	{
		PlayerState = VideoPlayerState.Idle;
		CurrentPosition = 0;
		Playing = false;
		preparedAt = Time.frameCount;
	}
	public void Play () { Playing = PlayerState == VideoPlayerState.Ready; }
	public void Pause () { Playing = false; }

	void Update ()
	{
		if (PlayerState == VideoPlayerState.Idle && preparedAt >= 0 && Time.frameCount > preparedAt)
			PlayerState = VideoPlayerState.Ready;
		else if (Playing) {
			CurrentPosition = System.Math.Min (mediaDuration, CurrentPosition + (long)(Time.deltaTime * 1000));
			if (CurrentPosition < mediaDuration) return;
			Playing = false;
			PlayerState = VideoPlayerState.Ended;
		}
	}
}
