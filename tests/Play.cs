using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in's engine, input and scene are static, as in Unity: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays commands through the example's scenes and catches what they print.</summary>
static class Play
{
	/// <summary>40 x 20, white over grey (128): the grey is the darkest, so white's height is 1 - 128/255.</summary>
	public static readonly string Split = "@" + Path.Combine(AppContext.BaseDirectory, "data", "split.png");
	public const double Height = 1 - 128 / 255.0;
	public const string NotAnImage = "aGVsbG8=";
	public const string Identity = "(0.000, 0.000, 0.000, 1.000)";

	public static string Run(Host host, params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			foreach (string command in commands) host.Run(command);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public static T Get<T>(this Host host, string name) => host.Objects[name].GetComponent<T>();

	public static Transform Transform(this Host host, string name) => host.Objects[name].transform;

	public static float Moved(this Host host, string name) => host.Moved(host.Objects[name]);

	/// <summary>The paired viewer with split.png in both boxes.</summary>
	public static Host Paired(bool mouse = false)
	{
		Host host = new Host("CameraControl", 1920, 1080, mouse);
		Run(host, "Camera setFirstBytes " + Split, "Camera setSecondBytes " + Split);
		return host;
	}
}
