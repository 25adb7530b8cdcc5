/*
 * Checks the Test1 scene. Each test builds a Host at a chosen screen size, sends it text commands
 * through Play.Run, and then reads components, transforms and captured console output by object
 * name. Most tests start from Loaded, which puts split.png into the first box, so each
 * Moved("Box") check compares against 0.07 times the slider value times Play.Height. Host settings
 * such as width, height and display type are sent before the command whose result is checked.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The single-shape viewer with on-screen controls (Test1), with Test and ChangeSize.</summary>
public class Test1Tests
{
	/// <summary>
	/// Builds a 1920 x 1080 Test1 host without the mouse and loads split.png into the first box.
	/// The captured output is dropped here, so a test that checks the ProcessImageDone call runs
	/// gerEncodeBytes itself.
	/// </summary>
	static Host Loaded()
	{
		Host host = new Host("Test1", 1920, 1080, false);
		Play.Run(host, "Viewer gerEncodeBytes " + Play.Split);
		return host;
	}

	/// <summary>
	/// split.png is 40 x 20, so Box's y scale comes out as 20 / 40 = 0.5, while Box2, given no
	/// image, keeps a y scale of 1.
	/// </summary>
	[Fact]
	public void gerEncodeBytes_loads_the_first_box_and_tells_the_app()
	{
		Host host = new Host("Test1", 1920, 1080, false);
		Assert.Contains("currentActivity.ProcessImageDone()", Play.Run(host, "Viewer gerEncodeBytes " + Play.Split));
		Assert.Equal(40, host.Get<Test1>("Viewer").tex.width);
		Assert.Equal(0.5, host.Transform("Box").localScale.y, 3);
		Assert.Equal(1, host.Transform("Box2").localScale.y);
	}

	[Fact]
	public void Display_deforms_the_loaded_box_moves_the_slider_and_each_view_sets_title_camera_and_controls()
	{
		Host host = Loaded();
		Test1 viewer = host.Get<Test1>("Viewer");
		ScreenControl control = host.Get<ScreenControl>("Control");
		Play.Run(host, "Viewer Display 0.5");
		// At f = 0.5 the expected movement is 0.07 × 0.5 × (1 - 128/255) ≈ 0.0174, and the
		// untouched second box stays at 0.
		Assert.Equal(0.07 * 0.5 * Play.Height, host.Moved("Box"), 4);
		Assert.Equal(0, host.Moved("Box2"));
		Assert.Equal(0.5f, viewer.Handle.value);
		Assert.Equal("0.5", viewer.dataText.text);
		Assert.False(viewer.Loading.activeSelf);

		// Each tuple holds the view type, the title, Box's material name, the camera position
		// text, and the ScreenControl's originalX, originalZ and dis. Only view 2 shows the flat
		// image and the background, and the "0.5" set by Display survives all three switches.
		var views = new[] { (0, "3D形状图", "SkinMat (Instance)", "(0.00, 0.00, -5.00)", 0f, 0f, -5f), (1, "3D网状图", "wireMat", "(0.00, 0.00, -2.00)", 0f, 0f, -2f), (2, "原图对比", "SkinMat (Instance)", "(-1.00, 0.00, -2.60)", -1f, -2.6f, -2.6f) };
		foreach ((int type, string title, string material, string camera, float x, float z, float dis) in views)
		{
			Play.Run(host, "Viewer SwitchDisplay " + type);
			Assert.Equal(title, viewer.title.text);
			Assert.Equal(material, host.Get<Renderer>("Box").sharedMaterial.name);
			Assert.Equal(camera, Camera.main.transform.position.ToString());
			Assert.Equal((x, z, dis), (control.originalX, control.originalZ, control.dis));
			Assert.Equal(type == 2, viewer.texImg.activeSelf && viewer.bg.activeSelf);
		}
		Assert.Same(viewer.tex, host.Get<RawImage>("TexImg").texture);
		Assert.Equal("0.5", viewer.dataText.text);
	}

	[Fact]
	public void The_slider_deforms_the_first_box_and_shows_its_value()
	{
		Host host = Loaded();
		Play.Run(host, "slider 0.8");
		Assert.Equal(0.07 * 0.8 * Play.Height, host.Moved("Box"), 4);
		Assert.Equal("0.8", host.Get<Test1>("Viewer").dataText.text);
	}

	/// <summary>
	/// The app's text is shown exactly as sent. "abc" does not parse, and the expected movement
	/// drops to 0, a flat shape.
	/// </summary>
	[Fact]
	public void ChangeShape_from_the_app_shows_the_text_as_given_and_text_that_does_not_parse_flattens()
	{
		Host host = Loaded();
		Play.Run(host, "Viewer ChangeShape 0.3");
		Assert.Equal(0.07 * 0.3 * Play.Height, host.Moved("Box"), 4);
		Play.Run(host, "Viewer ChangeShape abc");
		Assert.Equal(0, host.Moved("Box"));
		Assert.Equal("abc", host.Get<Test1>("Viewer").dataText.text);
	}

	[Fact]
	public void A_message_shows_in_widthText()
	{
		Host host = new Host("Test1", 1920, 1080, false);
		Play.Run(host, "Viewer message hello there");
		Assert.Equal("hello there", host.Get<Test1>("Viewer").widthText.text);
	}

	[Fact]
	public void The_background_takes_the_screen_size_at_start_and_on_SizeChanged()
	{
		// Screen.width is changed directly before SizeChanged, which then resizes BG to 800 x 1080
		// while the height stays at 1080.
		Host host = new Host("Test1", 1920, 1080, false);
		Assert.Equal("(1920.00, 1080.00)", host.Get<RectTransform>("BG").sizeDelta.ToString());
		Screen.width = 800;
		Play.Run(host, "Viewer SizeChanged");
		Assert.Equal("(800.00, 1080.00)", host.Get<RectTransform>("BG").sizeDelta.ToString());
	}

	[Fact]
	public void Test_puts_the_bundled_images_into_both_boxes_at_0_7()
	{
		Host host = new Host("Test1", 1920, 1080, false);
		// The texture sizes are read only after "wait 0" runs. Test loads a 64 x 48 image and a 48
		// x 64 image and leaves the slider at 0.7.
		Play.Run(host, "Viewer test", "wait 0");
		Test1 viewer = host.Get<Test1>("Viewer");
		Assert.Equal((64, 48), (viewer.tex.width, viewer.tex.height));
		Assert.Equal((48, 64), (viewer.tex2.width, viewer.tex2.height));
		Assert.Equal(0.7f, viewer.Handle.value);
	}

	[Fact]
	public void Host_settings_size_an_image_that_fails_to_load_and_pick_the_view()
	{
		Host host = new Host("Test1", 1920, 1080, false);
		// NotAnImage is text that is not an image, so the first texture takes the 100 x 50 size
		// sent beforehand. setDisplayType 1 then makes a bare Display show the second view's
		// title.
		Play.Run(host, "Viewer setWidth 100", "Viewer setHeight 50", "Viewer gerEncodeBytes " + Play.NotAnImage, "Viewer setDisplayType 1", "Viewer Display");
		Test1 viewer = host.Get<Test1>("Viewer");
		Assert.Equal((100, 50), (viewer.tex.width, viewer.tex.height));
		Assert.Equal("3D网状图", viewer.title.text);
	}

	[Fact]
	public void Test_shows_test_png_from_the_bottom_left_of_a_texture_1_over_0_95_its_size()
	{
		Host host = new Host("Test1", 1920, 1080, false);
		// With no command but "wait 0", the Quad's texture is 67 x 50. Its bottom-left pixel is
		// opaque and its top-right pixel is clear, so the image fills only the bottom-left part.
		Play.Run(host, "wait 0");
		Texture2D shown = (Texture2D)host.Get<Renderer>("Quad").sharedMaterial.mainTexture;
		Assert.Equal((67, 50), (shown.width, shown.height));
		Assert.Equal(1, shown.GetPixel(0, 0).a);
		Assert.Equal(0, shown.GetPixel(66, 49).a);
	}

	[Fact]
	public void ChangeSize_sizes_its_element_to_the_screen()
	{
		// Only construction runs, so ChangeSize sizes Panel to the 1280 x 720 screen at start.
		Host host = new Host("Test1", 1280, 720, false);
		Assert.Equal("(1280.00, 720.00)", host.Get<RectTransform>("Panel").sizeDelta.ToString());
	}
}
