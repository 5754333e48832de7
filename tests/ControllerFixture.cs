using System;
using System.IO;

namespace PeldaTia.Tests
{
	/// <summary>
	/// The controller stand-in, in-process on a free loopback port and on a serial line of its own.
	/// </summary>
	public sealed class ControllerFixture : IDisposable
	{
		public readonly string Line = Path.Combine(Path.GetTempPath(), "platinum-" + Guid.NewGuid().ToString("N"));
		public readonly PlatinumController.Controller Controller;

		public ControllerFixture()
		{
			Controller = new PlatinumController.Controller(0, Line);
		}

		public void Dispose()
		{
			File.Delete(Line);
		}
	}
}
