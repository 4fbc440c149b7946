// Stand-in for the mobile movie texture player component (MediaPlayerCtrl). There is no movie to
// show here: the player turns READY one frame after it starts and calls OnReady; Play runs the
// (blank) movie, which reaches END on the next frame.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE
    {
        NOT_READY = 0,
        READY = 1,
        END = 2,
        PLAYING = 3,
        PAUSED = 4,
        STOPPED = 5
    }

    public enum MEDIAPLAYER_ERROR
    {
    }

    public delegate void VideoReady();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

    public VideoReady OnReady;
    public VideoError OnVideoError;

    private MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    private float volume = 1f;

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        return state;
    }

    public void SetVolume(float value)
    {
        volume = Mathf.Clamp01(value);
    }

    public void Play()
    {
        if (state == MEDIAPLAYER_STATE.READY || state == MEDIAPLAYER_STATE.PAUSED || state == MEDIAPLAYER_STATE.STOPPED || state == MEDIAPLAYER_STATE.END)
        {
            state = MEDIAPLAYER_STATE.PLAYING;
        }
    }

    private void Update()
    {
        switch (state)
        {
            case MEDIAPLAYER_STATE.NOT_READY:
                state = MEDIAPLAYER_STATE.READY;
                if (OnReady != null) OnReady();
                break;
            case MEDIAPLAYER_STATE.PLAYING:
                state = MEDIAPLAYER_STATE.END;
                break;
        }
    }
}
