using System;
using System.Reflection;

namespace MelnoNia.Framework.Utility {
	public class AssemblyUtility {
		public AssemblyUtility(Assembly rootAssembly) {
			Assembly = rootAssembly;
		}

		public string CompanyName {
			get {
				if(Assembly != null) {
					foreach(object attrib in Assembly.GetCustomAttributes(false)) {
						AssemblyCompanyAttribute ai = attrib as AssemblyCompanyAttribute;
						if(ai != null) {
							return ai.Company;
						}
					}
				}
				return string.Empty;
			}
		}

		public string ProductName {
			get {
				if(Assembly != null) {
					foreach(object attrib in Assembly.GetCustomAttributes(false)) {
						AssemblyProductAttribute ai = attrib as AssemblyProductAttribute;
						if(ai != null) {
							return ai.Product;
						}
					}
				}
				return string.Empty;
			}
		}

		public string Copyright {
			get {
				if(Assembly != null) {
					foreach(object attrib in Assembly.GetCustomAttributes(false)) {
						AssemblyCopyrightAttribute ai = attrib as AssemblyCopyrightAttribute;
						if(ai != null) {
							return ai.Copyright;
						}
					}
				}
				return string.Empty;
			}
		}

		public string Version {
			get {
				if(Assembly != null) {
					foreach(object attrib in Assembly.GetCustomAttributes(false)) {
						// This is the file version attribute, not the assembly version, so the
						// string is whatever AssemblyFileVersion declares.
						AssemblyFileVersionAttribute ai = attrib as AssemblyFileVersionAttribute;
						if(ai != null) {
							return ai.Version;
						}
					}
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Can be null; every property checks for that before reading attributes.
		/// </summary>
		private Assembly Assembly { get; }
	}
}
