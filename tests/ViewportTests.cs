/*
 * Checks that the viewport camera's rect and orthographic size follow its corner objects.
 */
using System;
using UnityEngine;
using Xunit;

public class ViewportTests
{
    static string Shown(Camera c) { return FormattableString.Invariant($"{c.rect.x:0.000} {c.rect.y:0.000} {c.rect.width:0.000} {c.rect.height:0.000} {c.orthographicSize:0.000}"); }

    [Fact]
    public void ViewportCameraFollowsItsCorners()
    {
        Play.Start();
        Camera viewport = Play.Find("ViewportCamera").GetComponent<Camera>();
        Assert.Equal("0.275 0.250 0.450 0.500 0.500", Shown(viewport));
        // Moving the bottom-right corner to (6, -4) lowers y to 0.100 and grows the width and
        // height, and the size tracks the height.
        Play.Find("ViewportCamera/bottomRight").transform.position = new Vector3(6f, -4f, 0f);
        Play.Wait(0.1f);
        Assert.Equal("0.275 0.100 0.563 0.650 0.650", Shown(viewport));
    }
}
