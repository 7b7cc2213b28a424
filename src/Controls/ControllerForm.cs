/*
 * Dialog that lists the HIL communication controllers and compares the buffers they provide with
 * the buffers required. The constructor builds the controls and then fills the list. The Update
 * button refills it, and the Close button closes the form. Each row shows the controller's name,
 * type, configured buffer count, number of buffer children, sync and startup flags, and a
 * membership string. Membership ids are collected from the controller's out- and in-ports,
 * filtered by direction flags, read from ECU memberships (with per-port overrides for out-ports),
 * kept free of duplicates and sorted for display.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TorneTec.Hbc.Data;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.GUI.InternalDesign.Tools;
using torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic;
using torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel;

namespace torneTec.FlexRayMM.GUI.InternalDesign.Controls
{
    internal partial class ControllerForm : Form
    {
        /// <summary>
        /// Assigned in the constructor before SynchronizeControllerList, which calls it.
        /// </summary>
        private IHardwareConfigurationHelper hardwareWrapper = null;

        #region Construction / Destruction

        /// <summary>
        /// InitializeComponent must run first because SynchronizeControllerList writes into the
        /// list view and labels. The wrapper must be stored before that call.
        /// </summary>
        public ControllerForm(IHardwareConfigurationHelper hardwareWrapper)
        {
            this.InitializeComponent();
            this.hardwareWrapper = hardwareWrapper;
            this.SynchronizeControllerList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Construction / Destruction

        #region Access

        /// <summary>
        /// Shortcut to the controller data accessors used for every controller parameter read
        /// below.
        /// </summary>
        private torneTec.Bus.Common.BusDataAccessSupporter.Interfaces.FlexRayDataModel.IBusCfgCommunicationControllerData ControllerData
        {
            get
            {
                return torneTec.FlexRayMM.GUI.InternalDesign.Tools.GlobalAccessor.BDASHelper.BusCfgCommunicationControllerIfc.Data;
            }
        }

        #endregion Access

        #region Helper Methodes

        /// <summary>
        /// Clears the rows first so repeated Update clicks do not duplicate them. The available
        /// count is the sum of BuffersNumber over all controllers, and the required count is the
        /// number of buffers returned. For example, controllers with 8 and 16 buffers and 20 listed
        /// buffers show available 24, required 20.
        /// </summary>
        private void SynchronizeControllerList()
        {
            this.ControllerListView.Items.Clear();

            UInt32 nrOfBuffers = 0;
            List<IObjectBase> controllerList = new List<IObjectBase>();
            List<IObjectBase> bufferList = new List<IObjectBase>();
            // Fills both lists that are passed in. They start empty, so the labels reflect only
            // this call.
            hardwareWrapper.GetHILControllersAndBuffers(controllerList, bufferList);

            if (controllerList != null)
            {
                foreach (IObjectBase o in controllerList)
                {
                    this.ControllerListView.Items.Add(CreateListViewItem(o));
                    nrOfBuffers += GlobalAccessor.ParameterAccess.GetParameter<uint?, uint>(o, this.ControllerData.BuffersNumber);
                }

                this.AvailableBCValueLabel.Text = nrOfBuffers.ToString();
                this.RequiredBCValueLabel.Text = bufferList.Count.ToString();
            }
        }

        /// <summary>
        /// The array order must match the seven column headers in the designer: name, type, buffer
        /// count, used buffers, sync, startup, membership. The used count is the number of CC
        /// buffer children, which is separate from the configured BuffersNumber.
        /// </summary>
        private ListViewItem CreateListViewItem(IObjectBase Controller)
        {
            ESupportedCCType CCType = GlobalAccessor.ParameterAccess.GetParameter<ESupportedCCType?, ESupportedCCType>(Controller, ControllerData.CCType);
            uint bufferCount = GlobalAccessor.ParameterAccess.GetParameter<uint?, uint>(Controller, ControllerData.BuffersNumber);
            int usedBufferCount = GlobalAccessor.BDASHelper.BusCfgCommunicationControllerIfc.Relations.IsParentOfBusCfgCCBuffer.Children(Controller).Count();
            bool useSlotForSync = GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(Controller, ControllerData.PKeySlotUsedForSync);
            bool useSlotForStartup = GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(Controller, ControllerData.PKeySlotUsedForStartup);

            return new ListViewItem(new string[] { 
                GlobalAccessor.BDASHelper.KMatrixShortNameAccessor.GetValue(Controller),
                Helper.EnumToString(CCType),
                bufferCount.ToString(),
                usedBufferCount.ToString(), 
                useSlotForSync.ToString(), 
                useSlotForStartup.ToString(),
                this.GetMembershipString(Controller)
            });
        }

        /// <summary>
        /// Sorts ascending and joins with ", ", showing -1 as "RX Pool", 0 as "NONE" and other ids
        /// as numbers. For example, ids {3, -1, 0} give "RX Pool, NONE, 3". No ids give an empty
        /// string.
        /// </summary>
        private string GetMembershipString(IObjectBase controller)
        {
            IList<int> membershipIds = GetMembershipIdsByController(controller);
            (membershipIds as List<int>).Sort();
            string membershipString = "";

            foreach (int membership in membershipIds)
            {
                // Adds a separator before every item except the first.
                if (membershipString != "")
                {
                    membershipString += ", ";
                }
                if (membership == -1)
                {
                    membershipString += "RX Pool";
                }
                else if (membership == 0)
                {
                    membershipString += "NONE";
                }
                else
                {
                    membershipString += (membership == -1) ? "RX Pool" : membership.ToString();
                }
            }

            return membershipString;
        }

        #endregion Helper Methodes

        #region GUI / User Events

        /// <summary>
        /// Click handler of CloseButton.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Click handler of UpdateButton; it rereads the data and rebuilds the rows and labels.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.SynchronizeControllerList();
        }

        #endregion GUI / User Events

        #region Public interface

        /// <summary>
        /// Collects ids for EMembershipDirection.ALL.
        /// </summary>
        public IList<int> GetMembershipIdsByController(IObjectBase controller)
        {
            return this.GetMembershipIdsByController(controller, EMembershipDirection.ALL);
        }
        /// <summary>
        /// Out-ports are included only when the TX flag is set, and in-ports when RX or MON is set.
        /// Union drops duplicate ports. Starting from an empty list means a direction with none of
        /// these flags yields no ports and no ids.
        /// </summary>
        public IList<int> GetMembershipIdsByController(IObjectBase controller, EMembershipDirection eMembershipDirection)
        {
            IEnumerable<IObjectBase> portSet = new List<IObjectBase>();

            if (eMembershipDirection.HasFlag(EMembershipDirection.TX))
                portSet = portSet.Union(GlobalAccessor.BDASHelper.BusCfgCommunicationControllerIfc.Relations.IsParentOfBusCfgOutPort.Children(controller));
            if (eMembershipDirection.HasFlag(EMembershipDirection.RX) || eMembershipDirection.HasFlag(EMembershipDirection.MON))
                portSet = portSet.Union(GlobalAccessor.BDASHelper.BusCfgCommunicationControllerIfc.Relations.IsParentOfBusCfgInPort.Children(controller));

            return this.GetMembershipIdsOfPortSet(eMembershipDirection, portSet);
        }

        #endregion Public interface

        #region Client interface

        /// <summary>
        /// Walks every port and every ECU membership linked to it. An in-port can add both its
        /// monitoring membership (if monitored and MON is requested) and its RX membership (if
        /// simulated and RX is requested). Any other port contributes only if it is an out-port,
        /// simulated, and TX is requested. Ids already in the list are skipped in all paths.
        /// </summary>
        private IList<int> GetMembershipIdsOfPortSet(EMembershipDirection eMembershipDirection, IEnumerable<IObjectBase> connectedHilPorts)
        {
            IList<int> membershipIds = new List<Int32>();

            foreach (IObjectBase cciPort in connectedHilPorts)
            {
                foreach (var ecuMembership in GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Relations.IsChildOfBusCfgECUMembership.Children(cciPort))
                {
                    if (GlobalAccessor.BDASHelper.BusCfgInPortIfc.CanHandleEntity(cciPort))
                    {
                        #region For CompuFrame

                        // Check for Monitoring
                        if (GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(cciPort, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.IsMonitored) && 
                            eMembershipDirection.HasFlag(EMembershipDirection.MON))
                        {
                            ExtractMembership(ref membershipIds, ecuMembership, GlobalAccessor.BDASHelper.BusCfgEcuMembershipIfc.Data.MonitoringCCMembership);
                        }

                        // Check for Receive
                        if (GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(cciPort, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated) && 
                            eMembershipDirection.HasFlag(EMembershipDirection.RX))
                        {
                            ExtractMembership(ref membershipIds, ecuMembership, GlobalAccessor.BDASHelper.BusCfgEcuMembershipIfc.Data.RxCCMembership);
                        }

                        #endregion For CompuFrame
                    }
                    else
                    {
                        #region For OutPort

                        // Info: The mapping is a bit special. In the case that the port is of type CciOutPort and 
                        // a membership is defined twice for the same ECU, TX and the RX member.
                        // In this case the RX membership should come from the port->TX->ECU and 
                        // the TX/MON membership from the port->RX/MON->ECU.

                        string portId = GlobalAccessor.BDASHelper.BusCfgIdAccessor.GetValue(cciPort);
                        // The port id read above is compared with each port membership's
                        // HilPortID.
                        if (GlobalAccessor.BDASHelper.BusCfgOutPortIfc.CanHandleEntity(cciPort) && 
                            GlobalAccessor.ParameterAccess.GetParameter<bool?, bool>(cciPort, GlobalAccessor.BDASHelper.BusCfgAbstractPortIfc.Data.IsSimulated) && 
                            eMembershipDirection.HasFlag(EMembershipDirection.TX))
                        {
                            var membershipList = GlobalAccessor.BDASHelper.BusCfgEcuMembershipIfc.Relations.IsParentOfBusCfgPortMembership.Children(ecuMembership);
                            // SingleOrDefault returns null when no port membership matches and
                            // throws InvalidOperationException if more than one matches.
                            var matchingMembership = membershipList.SingleOrDefault(x => GlobalAccessor.ParameterAccess.GetParameter<string>(x, GlobalAccessor.BDASHelper.BusCfgPortMembershipIfc.Data.HilPortID) == portId);

                            // A matching port membership overrides the ECU membership's TX value,
                            // which is used only when there is no match.
                            if (matchingMembership != null)
                            {
                                int membership = GlobalAccessor.ParameterAccess.GetParameter<int?, int>(matchingMembership, GlobalAccessor.BDASHelper.BusCfgPortMembershipIfc.Data.Membership);
                                if (!membershipIds.Contains(membership))
                                    membershipIds.Add(membership);
                            }
                            else
                                ExtractMembership(ref membershipIds, ecuMembership, GlobalAccessor.BDASHelper.BusCfgEcuMembershipIfc.Data.TxCCMembership);
                        }

                        #endregion For OutPort
                    }
                }
            }

            return membershipIds;
        }

        /// <summary>
        /// Reads one integer membership parameter from the ECU membership and appends it only if it
        /// is not yet present, keeping the list free of duplicates.
        /// </summary>
        private void ExtractMembership(ref IList<int> membershipIds, IObjectBase ecuMembership, IDataAccessor<int?> membershipParameter)
        {
            int membership = GlobalAccessor.ParameterAccess.GetParameter<int?, int>(ecuMembership, membershipParameter);

            if (!membershipIds.Contains(membership))
                membershipIds.Add(membership);
        }

        #endregion Client interface

    }
}
