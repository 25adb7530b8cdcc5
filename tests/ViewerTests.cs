/*
 * Checks the CameraControl scene and the Wireframe shapes, mostly through text commands sent with
 * Play.Run; the last two tests call Wireframe.ChangeShape directly. Paired images arrive in order:
 * setFirstBytes fills Box2, and only setSecondBytes fills Box and prints the ProcessImageDone
 * call, while setSingleBytes fills SingleBox alone. Play.Paired gives a host with split.png in
 * both boxes, so shape checks compare Moved or vertex z against 0.07 times the value times
 * Play.Height.
 */
using UnityEngine;
using Xunit;

/// <summary>The paired / single viewer (CameraControl) and the shapes (Wireframe).</summary>
public class ViewerTests
{
	[Fact]
	public void Start_hides_the_boxes_and_lays_them_out_for_landscape_and_portrait()
	{
		// In landscape the pair sit side by side at x = ±2.57, z = 5, with SingleBox at z = 4. In
		// portrait Box drops to y = -1.15 and Box2 rises to y = 1.15, both at z = 4, and Box2 is
		// scaled to 0.56 x 0.56 x 5.
		Host host = new Host("CameraControl", 1920, 1080, false);
		Assert.False(host.Objects["Box"].activeSelf || host.Objects["Box2"].activeSelf || host.Objects["SingleBox"].activeSelf);
		Assert.Equal("(2.57, 0.00, 5.00)", host.Transform("Box").position.ToString());
		Assert.Equal("(-2.57, 0.00, 5.00)", host.Transform("Box2").position.ToString());
		Assert.Equal("(0.00, 0.00, 4.00)", host.Transform("SingleBox").position.ToString());

		host = new Host("CameraControl", 1080, 1920, false);
		Assert.Equal("(0.00, -1.15, 4.00)", host.Transform("Box").position.ToString());
		Assert.Equal("(0.00, 1.15, 4.00)", host.Transform("Box2").position.ToString());
		Assert.Equal("(0.56, 0.56, 5.00)", host.Transform("Box2").localScale.ToString());
	}

	[Fact]
	public void Host_settings_size_an_image_that_fails_to_load_and_a_bad_type_reads_as_textured()
	{
		Host host = new Host("CameraControl", 1920, 1080, false);
		// The failed first image takes the 100 x 50 size and lands in tex2. setDisplayType x
		// replaces the earlier 1 with 0, so Display gives Box2 the textured skin rather than
		// wireMat.
		Play.Run(host, "Camera setWidth 100", "Camera setHeight 50", "Camera setDisplayType 1", "Camera setDisplayType x", "Camera setFirstBytes " + Play.NotAnImage, "Camera Display");
		CameraControl viewer = host.Get<CameraControl>("Camera");
		Assert.Equal(0, viewer.DisplayType);
		Assert.Equal((100, 50), (viewer.tex2.width, viewer.tex2.height));
		Assert.Equal("SkinMat (Instance)", host.Get<Renderer>("Box2").sharedMaterial.name);
	}

	[Fact]
	public void Paired_images_fill_box2_then_box_and_then_tell_the_app()
	{
		// After the first image only Box2 is shown and nothing is printed; the app is told only
		// once the second image is in.
		Host host = new Host("CameraControl", 1920, 1080, false);
		Assert.DoesNotContain("ProcessImageDone", Play.Run(host, "Camera setFirstBytes " + Play.Split));
		Assert.True(host.Objects["Box2"].activeSelf);
		Assert.False(host.Objects["Box"].activeSelf);
		Assert.Contains("currentActivity.ProcessImageDone()", Play.Run(host, "Camera setSecondBytes " + Play.Split));
		CameraControl viewer = host.Get<CameraControl>("Camera");
		Assert.True(host.Objects["Box"].activeSelf);
		Assert.Equal((40, 20), (viewer.tex.width, viewer.tex.height));
		Assert.Equal((40, 20), (viewer.tex2.width, viewer.tex2.height));
	}

	[Fact]
	public void A_single_image_fills_the_single_box_and_tells_the_app()
	{
		Host host = new Host("CameraControl", 1920, 1080, false);
		Assert.Contains("currentActivity.ProcessImageDone()", Play.Run(host, "Camera setSingleBytes " + Play.Split));
		Assert.True(host.Objects["SingleBox"].activeSelf);
		Assert.Equal(40, host.Get<CameraControl>("Camera").singleTex.width);
	}

	[Fact]
	public void Display_gives_each_active_box_its_own_skin_caches_the_poses_and_deforms()
	{
		Host host = Play.Paired();
		// Each shown box gets its own SkinMat instance holding its texture, while the shared
		// SkinMat keeps no texture. Box2Quad2 keeps QuadMat, the hidden SingleBox gets no
		// material, and the control's cache1 holds Box's position.
		Play.Run(host, "Camera Display 0.5");
		CameraControl viewer = host.Get<CameraControl>("Camera");
		Assert.Equal("SkinMat (Instance)", host.Get<Renderer>("Box").sharedMaterial.name);
		Assert.Same(viewer.tex, host.Get<Renderer>("Box").sharedMaterial.mainTexture);
		Assert.Same(viewer.tex2, host.Get<Renderer>("Box2").sharedMaterial.mainTexture);
		Assert.Null(viewer.SkinMat.mainTexture);
		Assert.Same(viewer.QuadMat, host.Get<Renderer>("Box2Quad2").sharedMaterial);
		Assert.Null(host.Get<Renderer>("SingleBox").sharedMaterial);
		Assert.False(viewer.Light.activeSelf);
		Assert.Equal(host.Transform("Box").position, viewer.control.cache1);
		Assert.Equal(0.07 * 0.5 * Play.Height, host.Moved("Box2"), 4);
	}

	[Fact]
	public void Wireframe_lights_the_boxes_a_bad_value_keeps_the_shapes_and_view_2_restyles_the_first_box()
	{
		Host host = Play.Paired();
		// "nope" does not parse, yet Box keeps its 0.5 shape. A bad value here leaves the last
		// shape in place, while the wireframe view lights both boxes.
		Play.Run(host, "Camera Display 0.5", "Camera setDisplayType 1", "Camera Display nope");
		Assert.Equal("wireMat", host.Get<Renderer>("Box").sharedMaterial.name);
		Assert.Equal("wireMat", host.Get<Renderer>("Box2").sharedMaterial.name);
		Assert.True(host.Objects["Light"].activeSelf);
		Assert.Equal(0.07 * 0.5 * Play.Height, host.Moved("Box"), 4);

		// View 2 puts the textured skin back on Box only, leaves Box2 on wireMat and turns the
		// light off.
		Play.Run(host, "Camera setDisplayType 2", "Camera Display 1");
		Assert.Equal("SkinMat (Instance)", host.Get<Renderer>("Box").sharedMaterial.name);
		Assert.Equal("wireMat", host.Get<Renderer>("Box2").sharedMaterial.name);
		Assert.False(host.Objects["Light"].activeSelf);
	}

	[Fact]
	public void Show_sets_the_type_and_redraws_at_0_7()
	{
		Host host = Play.Paired();
		// show 1 picks the wireframe view and redraws at 0.7, so the expected movement is 0.07 ×
		// 0.7 × 0.498 ≈ 0.0244.
		Play.Run(host, "Camera show 1");
		Assert.Equal("wireMat", host.Get<Renderer>("Box").sharedMaterial.name);
		Assert.Equal(0.07 * 0.7 * Play.Height, host.Moved("Box"), 4);
	}

	[Fact]
	public void Test_puts_the_bundled_images_into_both_boxes()
	{
		Host host = new Host("CameraControl", 1920, 1080, false);
		Play.Run(host, "Camera test", "wait 0");
		CameraControl viewer = host.Get<CameraControl>("Camera");
		Assert.True(host.Objects["Box"].activeSelf && host.Objects["Box2"].activeSelf);
		Assert.Equal((64, 48), (viewer.tex.width, viewer.tex.height));
		Assert.Equal((48, 64), (viewer.tex2.width, viewer.tex2.height));
		Assert.Same(viewer.tex2, host.Get<Renderer>("Box2").sharedMaterial.mainTexture);
		// Box's y scale of 0.75 follows its 64 x 48 image: 48 / 64 = 0.75.
		Assert.Equal("(1.00, 0.75, 1.00)", host.Transform("Box").localScale.ToString());
	}

	[Fact]
	public void The_background_colour_reaches_the_camera()
	{
		Host host = new Host("CameraControl", 1920, 1080, false);
		// #FF8000 gives green 128 / 255 ≈ 0.502 in the camera's background colour.
		Play.Run(host, "Camera setMainBackgroundColor #FF8000");
		Assert.Equal("RGBA(1.000, 0.502, 0.000, 1.000)", Camera.main.backgroundColor.ToString());
	}

	[Theory]
	[InlineData("CameraControl")]
	[InlineData("Test1")]
	public void The_back_key_runs_the_activitys_onBackPressed(string scene)
	{
		// In both scenes a touch at (10, 10) prints nothing, and only the Escape key prints the
		// onBackPressed call.
		Host host = new Host(scene, 1920, 1080, false);
		Assert.DoesNotContain("onBackPressed", Play.Run(host, "touch began 10 10"));
		Assert.Contains("currentActivity.onBackPressed()", Play.Run(host, "key Escape"));
	}

	[Fact]
	public void LoadPicture_takes_grey_less_the_darkest_with_y_up_and_scales_the_height_by_the_aspect()
	{
		Host host = Play.Paired();
		// Heights are each pixel's grey less the darkest grey. With f = 1, vertex 0 on the grey
		// half stays at z = 0, and vertex Bound - 1 on white sinks to -0.07 × 0.498 ≈ -0.0349.
		// Loading the second image again keeps Box's y scale at 20 / 40 = 0.5.
		host.Get<Wireframe>("Box").ChangeShape(1);
		Vector3[] vertices = host.Get<MeshFilter>("Box").mesh.vertices;
		Assert.Equal(0, vertices[0].z, 4);
		Assert.Equal(-0.07 * Play.Height, vertices[Wireframe.Bound - 1].z, 4);
		Assert.Equal(0.5, host.Transform("Box").localScale.y, 3);
		Play.Run(host, "Camera setSecondBytes " + Play.Split);
		Assert.Equal(0.5, host.Transform("Box").localScale.y, 3);
	}

	[Fact]
	public void ChangeShape_scales_the_height_by_f_and_a_pair_shares_one_place()
	{
		Host host = Play.Paired();
		Wireframe wireframe = host.Get<Wireframe>("Box");
		// The added pair joins vertex 0 and vertex Bound - 1, so after ChangeShape(2) both hold
		// the same place. Vertex Bound - 2 sinks to -0.07 × 2 × 0.498 ≈ -0.0697.
		wireframe.pairs.Add(new Wireframe.PointPair(0, Wireframe.Bound - 1));
		wireframe.ChangeShape(2);
		Vector3[] vertices = host.Get<MeshFilter>("Box").mesh.vertices;
		Assert.Equal(-0.14 * Play.Height, vertices[Wireframe.Bound - 2].z, 4);
		Assert.Equal(vertices[Wireframe.Bound - 1], vertices[0]);
	}
}
