using System;
using System.Drawing;
using System.IO;
using VVVV.Hosting;
using Xunit;

public class NodeTests
{
	// Runs the node of one plug-in folder on a picture, as vvvv.exe does; the result reads '#' for black, '.' for white.
	static string[] Run(string plugin, params Color[][] rows)
	{
		// The width comes from the first row, so every row must be as long as the first.
		using (Bitmap picture = new Bitmap(rows[0].Length, rows.Length))
		{
			for (int y = 0; y < rows.Length; y++)
				for (int x = 0; x < rows[y].Length; x++)
					picture.SetPixel(x, y, rows[y][x]);
			// The plug-in dll is looked for beside the test assembly, under the name given.
			using (Bitmap result = Host.Evaluate(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, plugin + ".dll"), picture))
			{
				string[] seen = new string[result.Height];
				for (int y = 0; y < result.Height; y++)
					for (int x = 0; x < result.Width; x++)
					{
						int argb = result.GetPixel(x, y).ToArgb();
						// Any colour but pure black or white reads '?', so a grey or tinted result
						// shows up in the comparison.
						seen[y] += argb == Color.Black.ToArgb() ? '#' : argb == Color.White.ToArgb() ? '.' : '?';
					}
				return seen;
			}
		}
	}

	// Three by two, so that a swap of row and column shows: black, white and dark red over light yellow, blue and a light grey.
	// The grey (0.299 R + 0.587 G + 0.114 B, from 0 to 1) rounds to black below one half and to white from it.
	[Theory]
	[InlineData("001_ColorFloydColorsimple")]
	[InlineData("002_part")]
	[InlineData("004_ColorFloyd1")]
	[InlineData("005_FloydColorsimple")]
	[InlineData("006_Color")]
	[InlineData("007_ColorColor")]
	[InlineData("009_VVVVNodesColorFloydColorsimple")]
	[InlineData("010_part")]
	public void FloydColorsimpleTurnsEachPixelBlackOrWhite(string plugin)
	{
		Color[] top = { Color.Black, Color.White, Color.FromArgb(200, 0, 0) };
		Color[] bottom = { Color.FromArgb(255, 255, 0), Color.Blue, Color.FromArgb(140, 140, 140) };
		// Dark red gives grey 0.23 and blue 0.11, so both go black; yellow gives 0.89 and grey 140
		// gives 0.55, so both go white.
		Assert.Equal(new[] { "#.#", ".#." }, Run(plugin, top, bottom));
	}

	// Grey 100 everywhere, dark but not black, and every pixel dithered in row order, the border too: (0, 0) is below 128, goes black
	// and hands on its error; (0, 1) reaches 142 and goes white. Error that would leave the picture is dropped.
	[Theory]
	[InlineData("003_Nodes")]
	[InlineData("008_floydNdll")]
	[InlineData("011_Floyd")]
	public void FloydColorDithersWithErrorDiffusion(string plugin)
	{
		Color grey = Color.FromArgb(100, 100, 100);
		Color[] row = { grey, grey, grey, grey };
		Assert.Equal(new[] { "#.##", "##.#", ".#.#", "#.##" }, Run(plugin, row, row, row, row));
	}
}
