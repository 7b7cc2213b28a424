/*
 * Exposes the tree view's HideSelection setting, its image list and the AfterSelect event.
 */
namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView {
	using System.Windows.Forms;

	internal interface ITreeViewAppearance {
		bool HideSelection { get; set; }

		ImageList ImageList { get; set; }

		event TreeViewEventHandler AfterSelect;
	}
}
