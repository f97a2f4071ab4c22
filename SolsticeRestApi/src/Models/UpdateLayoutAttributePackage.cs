/*
 * Wraps one layout attribute, the layout name, under LayoutAttribute; both start null.
 */
namespace SolsticeRestApi.Models
{
	public class UpdateLayoutAttributesPackage
	{
		public UpdateLayoutAttributeModel LayoutAttribute { get; set; }
	}

	public class UpdateLayoutAttributeModel
	{
		public string LayoutName { get; set; }
	}
}
