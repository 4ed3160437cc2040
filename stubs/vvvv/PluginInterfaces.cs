// Stands in for vvvv: the plug-in interfaces (V2), the logger and the namespaces (V1) that the nodes call or import, nothing more.
using System;

namespace VVVV.PluginInterfaces.V2
{
	[AttributeUsage(AttributeTargets.Class)]
	public class PluginInfoAttribute : Attribute
	{
		public string Name { get; set; }
		public string Category { get; set; }
		public string Help { get; set; }
		public string Tags { get; set; }
	}

	public interface IPluginEvaluate
	{
		void Evaluate(int SpreadMax);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class InputAttribute : Attribute
	{
		public InputAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
		public double DefaultValue { get; set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class OutputAttribute : Attribute
	{
		public OutputAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	public interface ISpread<T>
	{
		T this[int index] { get; set; }
		int SliceCount { get; set; }
	}

	/// <summary>
	/// In this stub the interface adds no members, unlike vvvv's IDiffSpread, which also reports
	/// whether its slices changed.
	/// </summary>
	public interface IDiffSpread<T> : ISpread<T>
	{
	}
}

namespace VVVV.PluginInterfaces.V1
{
	internal class Imported
	{
	}
}

namespace VVVV.Core.Logging
{
	public enum LogType
	{
		Debug
	}

	public interface ILogger
	{
		void Log(LogType logType, string message);
	}
}
