/*
 * Wraps one subframe data object as a tree element. Its name comes from the short-name accessor,
 * and its children are signal-instance handlers built from the subframe's signal instances.
 * CreateNewChildren reuses an existing child when its key (signal-instance id plus group id) is
 * already present, inserts a new one otherwise, and reports every key it sees. It then locks the
 * subframe only when all children are locked. The image key and group id read the parent frame
 * handler's ECU port, so the handler needs a frame-handler parent before either is requested.
 */
using System.ComponentModel;
using torneTec.FlexRayMM.GUI.CommonControls;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Frame;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal;
using torneTec.FlexRayMM.GUI.InternalDesign.Controls;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using TorneTec.Hbc.Data;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces.Common;
using torneTec.Bus.Common.BusDataAccessSupporterBase.Interfaces;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.SubFrame
{
    internal class SubFrameHandler : ElementHandler, ISubFrameHandler, IFilterTreeNode
    {
        /// <summary>
        /// The handler starts unlocked; only SetLock, run at the end of CreateNewChildren, changes
        /// that afterwards.
        /// </summary>
        public SubFrameHandler(IObjectBase subFrame, bool isDynamic)
        {
            this.Set(subFrame, isDynamic);

            // set frame lock status to: NOT AT ALL
            this.Locked = false;
        }

        /// <summary>
        /// Rebinds the handler to a subframe object and its dynamic flag without touching the lock
        /// state or the children.
        /// </summary>
        public void Set(IObjectBase subFrame, bool isDynamic)
        {
            this.SubFrame = subFrame;
            this.IsDynamic = isDynamic;
        }

        public override string Name
        {
            get { return GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(this.SubFrame); }
        }

        [Browsable(false)]
        public bool IsDynamic { get; private set; }

        public IObjectBase SubFrame { get; private set; }

        /// <summary>
        /// A direct cast, so it throws InvalidCastException if the parent is not an IFrameHandler.
        /// </summary>
        public IFrameHandler ParentFrameHandler
        {
            get { return (IFrameHandler)Parent; }
        }

        /// <summary>
        /// The loop returns false at the first unlocked child. With no children it returns true, so
        /// a subframe without signals counts as locked. The foreach cast throws if a child is not a
        /// SignalInstanceHandler.
        /// </summary>
        private bool IsEverySignalLocked
        {
            get
            {
                foreach (SignalInstanceHandler signalHandler in Children)
                {
                    if (!signalHandler.Locked)
                        return false;
                }

                return true;
            }
        }

        internal HandlerAccess HandlerAccess
        {
            get
            {
                return (Parent as FrameHandler).HandlerAccess;
            }
        }

        #region Overridden Methods
        
        protected override void CreateNewChildren()
        {
            string childKey;
            
            foreach (IObjectBase kMatrixSignalInstance in GlobalAccessor.BDASHelper.KMatrixSubFrameIfc.Relations.IsParentOfKMatrixSignalInstance.Children(this.SubFrame))
            {
                // The key joins the signal instance id and its group id with ", ". For example, an
                // id of 5 gives "5, " followed by the group id, so one signal instance can have
                // separate children in different groups.
                childKey = GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(kMatrixSignalInstance) + ", " + torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic.Signal.SignalInstanceHandler.GetGroupID(kMatrixSignalInstance, this.ParentFrameHandler);

                SignalInstanceHandler childHandler;
                // An existing handler is rebound to the new data instead of being replaced, so it
                // keeps its identity in the tree.
                if (!TryGetChild<SignalInstanceHandler>(childKey, out childHandler))
                    InsertChild(new SignalInstanceHandler(kMatrixSignalInstance, (FrameHandler) Parent), childKey);
                else
                    childHandler.Set(kMatrixSignalInstance, (FrameHandler)Parent);

                // Called for every key seen in this pass, whether the child was inserted or
                // reused.
                KeyIsUpToDate(childKey);
            }

            // Runs after the loop so the lock reflects the children as they are now.
            this.SetLock(this.IsEverySignalLocked);
        }

        internal override string GetImageKeyInternal()
        {
            // For example, a dynamic subframe whose ECU port is an in-port gives "DynEmpSubFrame",
            // and a static one on any other port gives "StatSendSubFrame".
            string imageKey = this.IsDynamic ? "Dyn" : "Stat";

            if (GlobalAccessor.BDASHelper.KMatrixInPortIfc.CanHandleEntity(this.ParentFrameHandler.ECUPort))
                return imageKey + "EmpSubFrame";
            else
                return imageKey + "SendSubFrame";
        }

        #endregion Overridden Methods

        #region Internal Business Logic
        
        /// <summary>
        /// Acts only when the value changes, so OnContentChanged fires only on a real flip. A
        /// locked subframe cannot be dragged, and an unlocked one can.
        /// </summary>
        private void SetLock(bool value)
        {
            if (this.Locked != value)
            {
                this.Locked = value;
                this.Dragable = !value;
                base.OnContentChanged();
            }
        }
        
        #endregion Internal Business Logic

        public override ElementParameterProvider GetParameterProvider()
        {
            return ParameterProviderFactory.CreateSubframeParameterProvider(this);
        }

        /// <summary>
        /// Produces "&lt;subframe id&gt;, &lt;entity type name of the parent's ECU port&gt;".
        /// </summary>
        internal override string GetGroupIDInternal()
        {
            return string.Format("{0}, {1}", GlobalAccessor.BDASHelper.KMatrixIdAccessor.GetValue(this.SubFrame), GlobalAccessor.BDASHelper.KMatrixECUIfc.Data.EntityTypeName.GetValue(ParentFrameHandler.ECUPort));
        }
    }
}
