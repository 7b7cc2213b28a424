using System;

namespace torneTec.FlexRayMM.GUI.InternalDesign.ElementHandlerTreeView.FastTreeView
{
	/// <summary>
	/// Arguments for Distributor FastTreeView-Classes.
	/// Except for the "Child"-Property there are no additional Information.
	/// </summary>
	public class ChildChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The child that was added or removed, set only through the constructor.
		/// </summary>
		private IFastTreeNode child;
		/// <summary>
		/// Public constructor to pass the child as a constructor-parameter.
		/// </summary>
		/// <param name="child">Is the Child which was <see cref="IFastTreeNode.ChildAdded">added</see> or <see cref="IFastTreeNode.ChildRemoved">removed</see></param>
		public ChildChangedEventArgs(IFastTreeNode child)
		{
			this.child = child;
		}

		/// <summary>
		/// is set in the constructor.
		/// Is the child which was <see cref="IFastTreeNode.ChildAdded">added</see> or <see cref="IFastTreeNode.ChildRemoved">removed</see>
		/// </summary>
		public IFastTreeNode Child
		{
			get	{ return this.child; }
		}
	}
}
