using RaltaVan.Animation;
using RaltaVan.SeldevexObject;
using RaltaVan.Starling;
using UnityEngine;
using Xunit;
using Event = RaltaVan.Events.Event;

/// <summary>
/// Each test builds a fresh world, so the stop counter and the clip's state never carry over
/// between tests.
/// </summary>
public class EyesLayerTests
{
    private MovieClip clip;
    private GameObject owner;
    private AnimationEyesLayer layer;
    private int stopEvents;

    /// <summary>A cutscene whose layer holds a three-frame clip; the cutscene's parent counts the stop events.</summary>
    public EyesLayerTests()
    {
        World.Start();
        SeldevexSprite above = new GameObject("Cutscene").AddComponent<SeldevexSprite>();
        // The listener sits on the cutscene, two levels above the clip, so a counted stop event
        // must have travelled up from the layer.
        above.AddEventListener<AnimationControlEvent>(AnimationControlEvent.ANIMATION_CONTROL_STOP, e => stopEvents++);
        owner = new GameObject("Eyes");
        owner.transform.SetParent(above.transform);
        clip = new GameObject("EyesClip").AddComponent<MovieClip>();
        clip.numFrames = 3;
        clip.fps = 60;
        layer = AnimationEyesLayer.CreateAndAddAnimationEyesLayer(owner, clip, 10, 20);
    }

    /// <summary>
    /// Checks hidden and rewound, then runs three more frames to prove the clip is paused and not
    /// merely reset to frame 0.
    /// </summary>
    private void AssertStopped()
    {
        Assert.False(clip.Visible);
        Assert.Equal(0, clip.CurrentFrame);
        World.Frames(3);
        Assert.Equal(0, clip.CurrentFrame);
    }

    [Fact]
    public void Create_AddsTheClipPausedHiddenAndScaled_ForASinglePlay()
    {
        Assert.Same(layer, owner.GetComponent<AnimationEyesLayer>());
        Assert.Contains(clip, layer.AnimationLayers);
        Assert.Same(owner.transform, clip.transform.parent);
        // The expected values are the passed offsets times 1.9: 10 gives 19 and 20 gives 38.
        Assert.Equal(19, clip.transform.localPosition.x);
        Assert.Equal(38, clip.transform.localPosition.y);
        Assert.False(clip.Loop);
        AssertStopped();
    }

    [Fact]
    public void SinglePlay_ShowsAndPlays_ThenStopsAndSendsTheStopEventUp()
    {
        layer.StartEyesAnimationLooping(false);
        Assert.True(clip.Visible);
        World.Frames(1);
        Assert.Equal(1, clip.CurrentFrame);
        World.Frames(2);
        Assert.Equal(1, stopEvents);
        AssertStopped();

        // A second COMPLETE after the stop must not send another stop event.
        clip.DispatchEvent(new Event(Event.COMPLETE, false, null));
        Assert.Equal(1, stopEvents);
    }

    [Fact]
    public void LoopingPlay_LoopsWithoutEvent_AndStopMoodEyesResetsIt()
    {
        layer.StartEyesAnimationLooping(true);
        // Four frames on a three-frame loop wrap around to frame 1.
        World.Frames(4);
        Assert.True(clip.Visible);
        Assert.Equal(1, clip.CurrentFrame);

        layer.StopMoodEyes();
        AssertStopped();
        Assert.Equal(0, stopEvents);
    }

    [Fact]
    public void SinglePlay_AfterALoopingOne_EndsWithTheStopEvent()
    {
        layer.StartEyesAnimationLooping(true);
        World.Frames(4);
        layer.StopMoodEyes();

        layer.StartEyesAnimationLooping(false);
        // Five frames exceed the three-frame clip, so the single play has completed.
        World.Frames(5);
        Assert.Equal(1, stopEvents);
        AssertStopped();
    }

    [Fact]
    public void Dispose_RemovesTheChildrenAndTheListener_AndTheLayer()
    {
        layer.StartEyesAnimationLooping(false);
        layer.Dispose();
        Assert.Equal(0, owner.transform.childCount);
        clip.DispatchEvent(new Event(Event.COMPLETE, false, null));
        Assert.Equal(0, stopEvents);

        // Unity destroys objects at the end of the frame, and only then does the overloaded ==
        // report them as null.
        World.Frames(1);
        Assert.True(layer == null && clip == null);
    }
}
