// Stands in for vvvv: the host's part. It loads one plug-in node, hands its pins spreads made from a picture,
// gives it a console logger through MEF, calls Evaluate and makes a picture of its Output.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reflection;
using VVVV.Core.Logging;
using VVVV.PluginInterfaces.V2;
using VVVV.Utils.VColor;

namespace VVVV.Hosting
{
	public static class Host
	{
		public static int Main(string[] args)
		{
			if (args.Length != 3)
			{
				Console.Error.WriteLine("usage: mono vvvv.exe <plug-in dll> <input picture> <output picture>");
				return 2;
			}
			using (Bitmap picture = new Bitmap(args[1]))
			using (Bitmap result = Evaluate(args[0], picture))
				result.Save(args[2], ImageFormat.Png);
			return 0;
		}

		// Input gets the picture's pixels in row order (index y * Width + x), Width and Height its size.
		public static Bitmap Evaluate(string pluginPath, Bitmap picture)
		{
			Type type = Assembly.LoadFrom(pluginPath).GetTypes().First(t => typeof(IPluginEvaluate).IsAssignableFrom(t) && t.IsDefined(typeof(PluginInfoAttribute), false));
			PluginInfoAttribute info = (PluginInfoAttribute)type.GetCustomAttributes(typeof(PluginInfoAttribute), false)[0];
			Console.WriteLine("{0} ({1})", info.Name, info.Category);
			IPluginEvaluate node = (IPluginEvaluate)Activator.CreateInstance(type);

			int width = picture.Width, height = picture.Height;
			RGBAColor[] pixels = new RGBAColor[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					pixels[y * width + x] = (RGBAColor)picture.GetPixel(x, y);
			Dictionary<string, object> inputs = new Dictionary<string, object>
			{
				{ "Input", new Spread<RGBAColor>(pixels) },
				{ "Width", new Spread<int>(width) },
				{ "Height", new Spread<int>(height) },
			};
			Spread<RGBAColor> output = new Spread<RGBAColor>();
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				InputAttribute input = (InputAttribute)Attribute.GetCustomAttribute(field, typeof(InputAttribute));
				if (input != null)
					field.SetValue(node, inputs[input.Name]);
				if (field.IsDefined(typeof(OutputAttribute), false))
					field.SetValue(node, output);
			}
			using (CompositionContainer container = new CompositionContainer())
			{
				container.ComposeExportedValue<ILogger>(new ConsoleLogger());
				container.SatisfyImportsOnce(node);
				// the largest slice count of the input pins: Input's, as Width and Height hold one slice each
				node.Evaluate(pixels.Length);
			}

			Bitmap result = new Bitmap(width, height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					result.SetPixel(x, y, output[y * width + x].Color);
			return result;
		}
	}

	// A pin's slices; like vvvv's, an index reaches slice index modulo SliceCount.
	public class Spread<T> : IDiffSpread<T>
	{
		T[] FSlices;

		public Spread(params T[] slices)
		{
			FSlices = slices;
		}

		public T this[int index]
		{
			// A negative index throws here, while vvvv's spreads wrap it into range.
			get { return FSlices[index % FSlices.Length]; }
			set { FSlices[index % FSlices.Length] = value; }
		}

		public int SliceCount
		{
			get { return FSlices.Length; }
			set { Array.Resize(ref FSlices, value); }
		}
	}

	public class ConsoleLogger : ILogger
	{
		public void Log(LogType logType, string message)
		{
			Console.WriteLine("{0}: {1}", logType, message);
		}
	}
}
