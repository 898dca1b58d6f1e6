// Stand-in for Microsoft's Updater Application Block, which no registry serves: only what
// SyteVia.Common.Windows calls, working on manifests of its own XML form (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Microsoft.ApplicationBlocks.Updater.Configuration;

namespace Microsoft.ApplicationBlocks.Updater
{
	/// <summary>
	/// One update of an application: its files, where they go, and the tasks that activate them.
	/// </summary>
	public class Manifest
	{
		internal Manifest(XmlElement element, Uri manifestUri)
		{
			Id = element.GetAttribute("id");
			Mandatory = element.GetAttribute("mandatory") == "true";

			XmlElement application = element["application"];
			Application = new ApplicationManifest(application, application.GetAttribute("location"));

			XmlElement files = element["files"];
			BaseUri = new Uri(manifestUri, files.GetAttribute("base"));
			Files = files.ChildNodes.OfType<XmlElement>().Select(f => new FileManifest(f.GetAttribute("source"))).ToList();

			ActivationProcessors = element["activation"].ChildNodes.OfType<XmlElement>().Select(t => new ActivationProcessorProviderData(t)).ToList();
		}

		internal string Id { get; private set; }

		public bool Mandatory { get; private set; }

		/// <summary>
		/// Whether Download and Activate work on this manifest
		/// </summary>
		public bool Apply { get; set; }

		public ApplicationManifest Application { get; private set; }

		public List<FileManifest> Files { get; private set; }

		public List<ActivationProcessorProviderData> ActivationProcessors { get; private set; }

		internal Uri BaseUri { get; private set; }

		internal string DownloadFolder { get; set; }

		internal bool Canceled { get; set; }
	}

	public class ApplicationManifest
	{
		internal ApplicationManifest(XmlElement element, string location)
		{
			Location = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, location);
			StartCommand = element["startCommand"];
			Any = element.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName != "startCommand");
		}

		/// <summary>
		/// The application's folder on this machine, that activation copies the files into
		/// (a relative location is from the updating program's folder)
		/// </summary>
		internal string Location { get; private set; }

		public XmlElement StartCommand { get; private set; }

		public XmlElement Any { get; private set; }
	}

	public class FileManifest
	{
		internal FileManifest(string source)
		{
			Source = source;
		}

		public string Source { get; private set; }
	}
}

namespace Microsoft.ApplicationBlocks.Updater.Configuration
{
	/// <summary>
	/// An activation task: its type, and its other attributes as the task reads them
	/// </summary>
	public class ActivationProcessorProviderData
	{
		internal ActivationProcessorProviderData(XmlElement task)
		{
			TypeName = task.GetAttribute("type");
			AnyAttributes = task.Attributes.OfType<XmlAttribute>().Where(a => a.Name != "type").ToArray();
		}

		public string TypeName { get; private set; }

		public XmlAttribute[] AnyAttributes { get; private set; }

		internal string this[string name]
		{
			get
			{
				XmlAttribute attribute = AnyAttributes.FirstOrDefault(a => a.Name == name);
				return attribute == null ? null : attribute.Value;
			}
		}
	}
}
