using System.Collections.Generic;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic {
    /// <summary>
    /// This helper class helps with handling the membership numbers of a HiL-FlexRay-Controller.<br/>
    /// This helper class ensures also that the configuration stays consistent automatically.
    /// </summary>
    /// <remarks>
    /// Requirements:<br></br>
    /// No Requirements
    /// </remarks>
    /// <remarks>
    /// To avoid problems with the DataObject and ExtendedDataObject for the project manager and a proper business logic,
    /// the ExtendedDataObject will only return an IDictionary&lt;string, int&gt; to load new values and
    /// IDictionary&lt;string, object&gt; in Getter block.
    /// </remarks>
    internal class ControllerMembershipContainer {

        #region Fields

        /// <summary>
        /// Membership numbers start at 1; the three fields below hold the last values that were
        /// accepted into the configuration.
        /// </summary>
        private int txCCMembership;

        private int rxCCMembership;

        private int monitoringCCMembership;

        private IFlexRayConfigurationManager flexRayConfigManager;

        private IDataStructure torneTecNodeData;

        private bool isInConfiguration;

        private bool isInMonitoring;

        private string ecuId;

        /// <summary>
        /// Maps a HiL-Port id to a membership that overrides the TX, RX or monitoring default for
        /// that port.
        /// </summary>
        private IDictionary<string, HilPortMembership> separateDefinedHilPorts;

        /// <summary>
        /// Stimulation ports are listed before acquisition ports, which fixes the order in which
        /// ports are visited.
        /// </summary>
        private static EElementType[] hilPortTypes = new EElementType[] { EElementType.DataStimulationPort, EElementType.DataAcquisitionPort };

        /// <summary>
        /// Cached node, checked again against the data structure on every access by GetdSPACENode.
        /// </summary>
        private IElement torneTecNode;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor of a ControllerMembershipContainer instance.
        /// </summary>
        /// <param name="ecuId">The ECU id is needed to detect the Chanel of a HiL-Port correctly.</param>
        /// <param name="torneTecNodeData">The torneTec-Node with all Hil-Ports.</param>
        /// <param name="flexRayConfigManager">The FlexRay configuration manager.</param>
        /// <remarks>The minimum values for every membership is 1.</remarks>
        /// <remarks>
        /// Requirements:<br></br>
        /// AR-190
        /// </remarks>
        /// <see cref="torneTec.FlexRayMM.FlexRayDataModel.DataModelManager.GetDataStructure"/>
        /// <see cref="torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces.IdSPACENodeConfigurationSupporter"/>
        public ControllerMembershipContainer(string ecuId, IDataStructure torneTecNodeData, IFlexRayConfigurationManager flexRayConfigManager) {
            this.ecuId = ecuId;
            // All three memberships begin at 1, the documented minimum.
            this.rxCCMembership = this.txCCMembership = this.monitoringCCMembership = 1;
            this.torneTecNodeData = torneTecNodeData;
            this.flexRayConfigManager = flexRayConfigManager;
            this.isInConfiguration = false;
            this.isInMonitoring = false;
            this.separateDefinedHilPorts = new Dictionary<string, HilPortMembership>();
            this.torneTecNode = null;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the TX controller CC membership number.
        /// </summary>
        /// <exception cref="ConfigConsistencyException">The data structure would be inconsistent.</exception>
        /// <exception cref="ArgumentOutOfRangeException">This member must be greater or equal to 1.</exception>
        /// <remarks>The configuration remains consistent.</remarks>
        public int TXControllerMembership {
            get {
                return this.txCCMembership;
            }
            set {
                // RX and monitoring follow the new TX value unless they hold -1; a value of -1 is
                // kept as it is. Example: TX 2 with RX 1 and monitoring -1 gives 2, 2, -1.
                SetCCMembership(value,
                    (this.rxCCMembership != -1 ? value : this.rxCCMembership),
                    (this.monitoringCCMembership != -1 ? value : this.monitoringCCMembership), true);
            }
        }

        /// <summary>
        /// Gets or sets the RX controller CC membership number.
        /// </summary>
        /// <exception cref="torneTec.FlexRayMM.FlexRayConfigurationManager.ConfigConsistencyException">The data structure would be inconsistent.</exception>
        /// <exception cref="ArgumentOutOfRangeException">This member must be greater or equal to 1.</exception>
        /// <remarks>The configuration remains consistent.</remarks>
        public int RXControllerMembership {
            get {
                return this.rxCCMembership;
            }
            set {
                // Only RX changes here, and the change is rolled back if the configuration would
                // become inconsistent.
                SetCCMembership(this.txCCMembership, value, this.monitoringCCMembership, true);
            }
        }

        /// <summary>
        /// Gets or sets the monitoring controller CC membership number.
        /// </summary>
        /// <exception cref="torneTec.FlexRayMM.FlexRayConfigurationManager.ConfigConsistencyException">The data structure would be inconsistent.</exception>
        /// <exception cref="ArgumentOutOfRangeException">This member must be greater or equal to 1.</exception>
        /// <remarks>The configuration remains consistent.</remarks>
        public int MonitoringControllerMembership {
            get {
                return this.monitoringCCMembership;
            }
            set {
                SetCCMembership(this.txCCMembership, this.rxCCMembership, value, true);
            }
        }

        /// <summary>
        /// Gets or Sets the monitoring state.
        /// </summary>
        public bool IsInMonitoring {
            set {
                // Leaving monitoring resets the stored monitoring number to 1 without touching the
                // port parameters.
                this.isInMonitoring = value;
                this.SetCCMembershipForConfigurationState();
            }
        }

        /// <summary>
        /// Gets or sets the configuration state.
        /// </summary>
        public bool IsInConfiguration {
            set {
                // Leaving configuration resets the stored RX number to 1, and TX as well when
                // monitoring is off too.
                this.isInConfiguration = value;
                this.SetCCMembershipForConfigurationState();
            }
        }

        /// <summary>Gets the FlexRay CC membership dictionary.</summary>
        /// <remarks>
        /// The dictionary with all necessary data to save the attributes.
        /// Cannot be used to write into. 
        /// </remarks>
        /// <see cref="ExtendedDataObject"/>
        public object ExtendedDataObject {
            get {
                IDictionary<string, object> ExtendedDataObjectDictionary =
                    new Dictionary<string, object>();
                // The key names written here must match what the setter reads back.
                ExtendedDataObjectDictionary.Add("MembershipNumbers", this.DataObject);
                this.SaveSeparateDefinedHilPorts(ExtendedDataObjectDictionary);
                return ExtendedDataObjectDictionary;
            }
            set {
                // The dictionary form is checked first so that a complete extended object also
                // restores the separate HiL-Port memberships.
                IDictionary<string, object> dataObjectDictionary = value as IDictionary<string, object>;
                if (dataObjectDictionary != null) {
                    this.LoadSeparateDefinedHilPorts(dataObjectDictionary);
                    // Separate ports are loaded before the numbers are set, because setting them
                    // applies the loaded overrides to the ports.
                    this.DataObject = dataObjectDictionary["MembershipNumbers"] as IDictionary<string, int>;
                    return;
                }
                IDictionary<string, int> membershipDictionary = value as IDictionary<string, int>;
                if (membershipDictionary != null) {
                    // The plain membership form holds no overrides, so any old ones are dropped.
                    this.separateDefinedHilPorts.Clear();
                    this.DataObject = membershipDictionary;
                }
            }
        }
        #endregion

        /// <summary>
        /// Resets all membership numbers to its initial state.
        /// </summary>
        /// <remarks>No Requirements</remarks>
        public void ClearDataObject() {
            // Overrides are dropped first so that resetting to 1 reaches every connected port.
            this.separateDefinedHilPorts.Clear();
            // No rollback is done here, so the reset is applied even when the configuration then
            // reports an inconsistency.
            SetCCMembership(1, 1, 1, false);
        }

        /// <summary>
        /// Defines the separate HiL-Port membership.
        /// </summary>
        /// <param name="hilPort">A channel of this controller.</param>
        /// <param name="hilPortMembership">The separate membership for this HiL-Port.</param>
        /// <remarks>No Requirements</remarks>
        public void DefineSeparateHilPortMembership(IElement hilPort, int hilPortMembership) {
            if (hilPort == null) {
                throw new System.ArgumentNullException("hilPort");
            }
            // Only ports whose ECUId equals this controller's ECU id can take a separate
            // membership.
            if (!ecuId.Equals(hilPort.GetParameter("ECUId").Value)) {
                throw new System.ArgumentException();
            }

            HilPortMembership previousHilPortMembership;
            bool hadSeparateMembership = this.separateDefinedHilPorts.TryGetValue(hilPort.Id, out previousHilPortMembership);

            AddAndSetSeparateHilPortMembership(hilPort, hilPortMembership);

            // An inconsistent result is undone, so the call has no effect and raises no error.
            if(!this.IsConfigurationConsistent) {
                if (hadSeparateMembership) {
                    AddAndSetSeparateHilPortMembership(hilPort, previousHilPortMembership.Membership);
                }
                else {
                    RemoveAndResetSeparateHilPortMembership(hilPort);
                }
            }
        }

        /// <summary>
        /// Undefines the separate membership for the Hil-Port.
        /// </summary>
        /// <param name="hilPort">A channel of this controller that has a separat membership.</param>
        public void UndefineSeparateHilPortMembership(IElement hilPort) {
            if (hilPort == null) {
                throw new System.ArgumentNullException("hilPort");
            }
            
            //if no separate membership has been defined nothing happens
            HilPortMembership hilPortMembership;
            // Ports without an override are left alone, which also covers calling this twice.
            if (!this.separateDefinedHilPorts.TryGetValue(hilPort.Id, out hilPortMembership)) {
                return;
            }

            RemoveAndResetSeparateHilPortMembership(hilPort);

            // When removing the override makes the configuration inconsistent, the previous
            // membership is put back.
            if (!this.IsConfigurationConsistent) {
                AddAndSetSeparateHilPortMembership(hilPort, hilPortMembership.Membership);
            }
        }

        /// <summary>
        /// Checks if the passed HiL-Port has its own membership.
        /// </summary>
        /// <param name="hilPort">The HiL-Port to check.</param>
        /// <returns><c>true</c> if the passed HiL-Port has its own membership; otherwise, <c>false</c>.</returns>
        /// <remarks>No Requirements</remarks>
        public bool HasSeparateMembership(IElement hilPort) {
            if (hilPort == null) {
                throw new System.ArgumentNullException("hilPort");
            }

            HilPortMembership separateHilPortMembership;
            // The same id pointing to another element instance, for example after reloading, does
            // not count as separate.
            return this.separateDefinedHilPorts.TryGetValue(hilPort.Id, out separateHilPortMembership) && object.ReferenceEquals(hilPort, separateHilPortMembership.HilPort);
        }

        /// <summary>
        /// Tries to set all membership to its key value in <see cref="separateDefinedHilPorts"/> dictionary.
        /// </summary>
        public void SynchronizeMemberships() {
            // The WCET is recalculated only when at least one port parameter actually changed.
            if(this.SetHilPortsMembership(this.txCCMembership, this.rxCCMembership, this.monitoringCCMembership)) {
                this.RecalculateWCETForAllTasks();
            }
        }

        /// <summary>
        /// Gets the basic information for saving the membership numbers.
        /// </summary>
        /// <see cref="ExtendedDataObject"/>
        private IDictionary<string, int> DataObject {
            get {
                IDictionary<string, int> DataObjectDictionary = new Dictionary<string, int>();
                DataObjectDictionary.Add("TX", this.txCCMembership);
                DataObjectDictionary.Add("RX", this.rxCCMembership);
                DataObjectDictionary.Add("Monitoring", this.monitoringCCMembership);
                return DataObjectDictionary;
            }
            set {
                // this can throw an ConfigInconsistenceException!
                this.SetCCMembership(value["TX"], value["RX"], value["Monitoring"], false);
            }
        }

        /// <summary>
        /// Saves the separate defined HiL-Port as HiL-Port-Channel-Id-membership-number pair.
        /// </summary>
        /// <param name="dataObjectDictionary">The dictionary to save to.</param>
        private void SaveSeparateDefinedHilPorts(IDictionary<string, object> dataObjectDictionary) {
            IDictionary<string, int> separateDefinedHilPortsIds = new Dictionary<string, int>();
            foreach (HilPortMembership entry in this.separateDefinedHilPorts.Values) {
                // Two entries with the same port id would make Add throw; this cannot happen
                // because the source dictionary is keyed by that id.
                separateDefinedHilPortsIds.Add(entry.HilPort.Id, entry.Membership);
            }
            dataObjectDictionary.Add("SeparateDefinedHilPorts", separateDefinedHilPortsIds);
        }

        /// <summary>
        /// Loads the separate defined HiL-Ports into <see cref="separateDefinedHilPorts"/>.
        /// </summary>
        /// <param name="dataObjectDictionary">The dictionary to load from.</param>
        private void LoadSeparateDefinedHilPorts(IDictionary<string, object> dataObjectDictionary) {
            this.separateDefinedHilPorts.Clear();
            // A missing "SeparateDefinedHilPorts" key throws here, and a value of another type
            // becomes null and makes the loop below throw.
            IDictionary<string, int> separateDefinedHilPortsIds = dataObjectDictionary["SeparateDefinedHilPorts"] as IDictionary<string, int>;
            foreach (KeyValuePair<string, int> hilPortIdToMembershipPair in separateDefinedHilPortsIds) {
                string ancientHilPortId = hilPortIdToMembershipPair.Key;
                int membership = hilPortIdToMembershipPair.Value;
                IElement actualHilPort;
                // Ids no longer in the data structure are silently dropped.
                if (this.torneTecNodeData.Elements.TryGetValue(ancientHilPortId, out actualHilPort)) {
                    this.separateDefinedHilPorts.Add(ancientHilPortId, new HilPortMembership(actualHilPort, membership));
                }
            }
        }

        /// <summary>
        /// Sets the memberships for all existing HiL-Ports.
        /// </summary>
        /// <param name="txCCMembership">The old TX membership.</param>
        /// <param name="rxCCMembership">The old RX membership.</param>
        /// <param name="monitoringCCMembership">The old monitoring membership.</param>
        /// <returns><c>true</c> if memberships has been changed; otherwise, <c>false</c>.</returns>
        private bool SetHilPortsMembership(int txCCMembership, int rxCCMembership, int monitoringCCMembership) {
            // The slot map lets a port that was recreated under a new id inherit the override of
            // an old port on the same slot; on equal slots the last one wins.
            Dictionary<int, int> hilPortSlotMemberships = new Dictionary<int, int>();
            foreach (HilPortMembership hilPortMembership in this.separateDefinedHilPorts.Values) {
                hilPortSlotMemberships[hilPortMembership.SlotId] = hilPortMembership.Membership;
            }

            bool membershipsChanged = false;

            // A new map is built and swapped in at the end, so overrides of ports that are no
            // longer connected are dropped.
            IDictionary<string, HilPortMembership> separateDefinedHilPorts = new Dictionary<string, HilPortMembership>();
            foreach (IElement hilPort in this.GetAllHilInAndOutPorts()) {
                if (this.IsHilPortConnectedWithEcu(hilPort)) {
                    // Gets the new membership
                    HilPortMembership separateHilPortMembership = this.GetHilPortMembershipFromSeparationList(hilPort);
                    int membership;
                    if (separateHilPortMembership != null) {
                        separateDefinedHilPorts.Add(hilPort.Id, separateHilPortMembership);
                        membership = separateHilPortMembership.Membership;
                    }
                    else if (hilPortSlotMemberships.TryGetValue(HilPortMembership.GetSlotId(hilPort), out membership)) {
                        HilPortMembership hilPortMembershipToStore = new HilPortMembership(hilPort, membership);
                        separateDefinedHilPorts.Add(hilPort.Id, hilPortMembershipToStore);
                    }
                    else {
                        membership = GetHilPortRelevantMembership(hilPort, txCCMembership, rxCCMembership, monitoringCCMembership);
                    }
                    // Sets the new membership
                    IParameter ccMembershipParameter = hilPort.GetParameter("CCMembership");
                    // The unboxing cast throws when the parameter does not hold an int.
                    if (membership != (int)ccMembershipParameter.Value) {
                        ccMembershipParameter.Value = membership;
                        membershipsChanged = true;
                    }
                }
            }
            // The map is replaced even when nothing changed.
            this.separateDefinedHilPorts = separateDefinedHilPorts;
            return membershipsChanged;
        }

        /// <summary>
        /// Gets the HiL-Port membership of the SeparationList if a separat membership is present.
        /// </summary>
        /// <param name="hilPort">The HiL-Port to get the membership for.</param>
        /// <returns>A <see cref="HilPortMembership"/> if a separat membership got defined before; otherwise <c>null</c>.</returns>
        private HilPortMembership GetHilPortMembershipFromSeparationList(IElement hilPort) {
            HilPortMembership hilPortOnlyMembership;
            if (this.separateDefinedHilPorts.TryGetValue(hilPort.Id, out hilPortOnlyMembership)) {
                // The id matched but the instance differs, meaning the element was replaced; the
                // slot lookup is used instead.
                if (!object.ReferenceEquals(hilPort, hilPortOnlyMembership.HilPort)) {
                    return null;
                }
                return hilPortOnlyMembership;
            }
            return null;
        }

        /// <summary>
        /// Returns all HiL-IN- and HiL-OUT-Ports.
        /// </summary>
        /// <returns>An enumeration of all existing HiL-IN- and HiL-OUT-Ports of the torneTec Node.</returns>
        private IEnumerable<IElement> GetAllHilInAndOutPorts() {
            // The node is resolved for each enumeration, and without a node nothing is yielded.
            IElement torneTecNode = GetdSPACENode();
            if (torneTecNode != null) {
                foreach (EElementType hilPortType in hilPortTypes) {
                    foreach (IElement hilPort in torneTecNode.GetChildren(hilPortType)) {
                        yield return hilPort;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the matching torneTec Node.
        /// </summary>
        /// <returns>The torneTec Node if present; otherwise <c>null</c>.</returns>
        /// <remarks>Since we cannot make sure that the torneTecNodeData is not outdated the lazy load is implemented here.</remarks>
        private IElement GetdSPACENode() {
            // TryGetValue refreshes the cache with the current instance for the id, or sets it to
            // null when the id is gone, which falls through to the search below.
            if (this.torneTecNode != null && this.torneTecNodeData.Elements.TryGetValue(this.torneTecNode.Id, out this.torneTecNode)) {
                return this.torneTecNode;
            }

            IList<IElement> torneTecNodes = this.torneTecNodeData.GetElements(EElementType.torneTecNode);
            if (torneTecNodes != null && torneTecNodes.Count > 0) {
                // Only the first node is used when several exist.
                this.torneTecNode = torneTecNodes[0];
                return this.torneTecNode;
            }
            return null;
        }

        /// <summary>
        /// Detects whether a HiL-Port is connected to the current ECU or not.
        /// </summary>
        /// <param name="hilPort">The HiL-Port to check.</param>
        /// <returns><c>true</c> if the HiL-Port is connected to the current ECU; otherwise, <c>false</c>.</returns>
        private bool IsHilPortConnectedWithEcu(IElement hilPort) {
            // Equals is called on ecuId, so a null ECUId value simply gives false.
            return this.ecuId.Equals(hilPort.GetParameter("ECUId").Value);
        }

        /// <summary>
        /// Recalculates the WCET for all tasks.
        /// </summary>
        /// <exception cref="torneTec.FlexRayMM.FlexRayConfigurationManager.ConfigConsistencyException">If consistency check has failed.</exception>
        /// <remarks>No Requirements</remarks>
        private void RecalculateWCETForAllTasks() {
            foreach (IElement task in this.torneTecNodeData.GetElements(EElementType.Task)) {
                // Every task is recalculated, not just those using the changed ports.
                this.flexRayConfigManager.GetdSPACENodeConfigurationSupporter().RecalculateWCET(task.Id);
            }
        }

        /// <summary>
        /// Checks whether the configuration is consistent or not.
        /// </summary>
        /// <value>
        ///     <c>true</c> if configuration is consistent; otherwise, <c>false</c>.
        /// </value>
        private bool IsConfigurationConsistent {
            get {
                // The argument false is passed through to the checker unchanged.
                return this.flexRayConfigManager.GetdSPACENodeConsistencyChecker().CheckConfigurationConsistency(false);
            }
        }

        /// <summary>
        /// Tries to set all CC memberships in one block, so if inconsistency happens, it has the opportunity to roll back to the loaded values.
        /// </summary>
        /// <param name="txCCMembership">The TX cc membership.</param>
        /// <param name="rxCCMembership">The RX cc membership.</param>
        /// <param name="monitoringCCMembership">The monitoring cc membership.</param>
        /// <param name="mustRollBackIfConfigurationIsInconsistent">
        /// <c>true</c> if inconsistent configuration must be rolled back automatically; otherwise, <c>false</c>.
        /// </param>
        /// <exception cref="ConfigConsistencyException">The data structure would be inconsistent.</exception>
        /// <exception cref="ArgumentOutOfRangeException">This member must be greater or equal to 1.</exception>
        /// <remarks>The configuration remains consistent.</remarks>
        private void SetCCMembership(int txCCMembership, int rxCCMembership, int monitoringCCMembership, bool mustRollBackIfConfigurationIsInconsistent) {
            // The ports are changed before checking, because consistency is judged on the live
            // configuration.
            if (this.SetHilPortsMembership(txCCMembership, rxCCMembership, monitoringCCMembership)) {
                this.RecalculateWCETForAllTasks();
            }

            if (mustRollBackIfConfigurationIsInconsistent && !this.IsConfigurationConsistent) {
                // Rolling back reapplies the stored numbers, which still hold the last accepted
                // values.
                if (this.SetHilPortsMembership(this.txCCMembership, this.rxCCMembership, this.monitoringCCMembership)) {
                    this.RecalculateWCETForAllTasks();
                }
            }
            else {
                // Stored values are updated only after success, or whenever no rollback was
                // requested.
                this.txCCMembership = txCCMembership;
                this.rxCCMembership = rxCCMembership;
                this.monitoringCCMembership = monitoringCCMembership;
            }
        }

        /// <summary>
        /// Sets the CC membership for configuration state.
        /// </summary>
        /// <exception cref="ConfigConsistencyException">The data structure would be inconsistent.</exception>
        /// <exception cref="ArgumentOutOfRangeException">This member must be greater or equal to 1.</exception>
        /// <remarks>The configuration remains consistent.</remarks>
        private void SetCCMembershipForConfigurationState() {
            // Only the stored numbers are reset; the ports keep their values until the next call
            // to SetCCMembership or SynchronizeMemberships.
            if (!this.isInConfiguration) {
                this.rxCCMembership = 1;
            }
            if (!this.isInMonitoring) {
                this.monitoringCCMembership = 1;
            }
            if (!this.isInConfiguration && !this.isInMonitoring) {
                this.txCCMembership = 1;
            }
        }

        /// <summary>
        /// Gets the the membership for the specified HiL-Port because of its type.
        /// </summary>
        /// <param name="hilPort">The HiL-Port to get its membership for.</param>
        /// <returns>The relevant membership for the HiL-Port.</returns>
        /// <exception cref="FormatException">Membership values cannot be parsed correctly.</exception>
        /// <exception cref="ProjectObserverNotificationException">The new membership cannot be notified to data access layer.</exception>
        private int GetHilPortRelevantMembership(IElement hilPort) {
            return GetHilPortRelevantMembership(hilPort, this.txCCMembership, this.rxCCMembership, this.monitoringCCMembership);
        }

        /// <summary>
        /// Gets the the membership for the specified HiL-Port because of its type.
        /// </summary>
        /// <param name="hilPort">The HiL-Port to get its membership for.</param>
        /// <param name="txCCMembership">The TX cc membership.</param>
        /// <param name="rxCCMembership">The RX cc membership.</param>
        /// <param name="monitoringCCMembership">The monitoring cc membership.</param>
        /// <returns>The relevant membership for the HiL-Port.</returns>
        /// <exception cref="FormatException">Membership values cannot be parsed correctly.</exception>
        /// <exception cref="ProjectObserverNotificationException">The new membership cannot be notified to data access layer.</exception>
        private static int GetHilPortRelevantMembership(IElement hilPort, int txCCMembership, int rxCCMembership, int monitoringCCMembership) {
            if (hilPort == null) {
                throw new System.ArgumentNullException("hilPort");
            }

            // Stimulation ports use TX; acquisition ports use RX when simulated and monitoring
            // otherwise.
            if (hilPort.Type == EElementType.DataStimulationPort) {
                return txCCMembership;
            }
            else if ((bool)hilPort.GetParameter("IsSimulated").Value) {
                return rxCCMembership;
            }
            else {
                return monitoringCCMembership;
            }
        }

        /// <summary>
        /// Adds a new HiL-Port to defined separate dictionary
        /// and sets this hilPort-membership value.
        /// </summary>
        /// <param name="hilPort">The hil port.</param>
        /// <param name="hilPortMembership">The hil port membership.</param>
        private void AddAndSetSeparateHilPortMembership(IElement hilPort, int hilPortMembership) {
            if (hilPort == null) {
                throw new System.ArgumentNullException("hilPort");
            }

            // The indexer replaces an existing override for the same id instead of throwing.
            this.separateDefinedHilPorts[hilPort.Id] = new HilPortMembership(hilPort, hilPortMembership);
            hilPort.GetParameter("CCMembership").Value = hilPortMembership;
            this.RecalculateWCETForAllTasks();
        }

        /// <summary>
        /// Removes the HiL-Port from defined separate dictionary
        /// and sets this hilPorts-membership to default value.
        /// </summary>
        /// <param name="hilPort">The hil port.</param>
        private void RemoveAndResetSeparateHilPortMembership(IElement hilPort) {
            if (hilPort == null) {
                throw new System.ArgumentNullException("hilPort");
            }

            this.separateDefinedHilPorts.Remove(hilPort.Id);
            // The port falls back to the default for its type, based on the stored numbers.
            hilPort.GetParameter("CCMembership").Value = this.GetHilPortRelevantMembership(hilPort);
            this.RecalculateWCETForAllTasks();
        }

        #region Inner class
        /// <summary>
        /// Provides tupel semantic that correlates a HiL-Port instance
        /// with its separat defined membership number.
        /// </summary>
        private class HilPortMembership {

            #region Fields

            private IElement hilPort;
            private int membership;
            private int slotId;
            #endregion

            #region Constructor
            /// <summary>
            /// Initializes a new HiL-Port membership.
            /// </summary>
            /// <param name="hilPort">The HiL-Port.</param>
            /// <param name="membership">The membership.</param>
            public HilPortMembership(IElement hilPort, int membership) {
                this.hilPort = hilPort;
                this.membership = membership;
                // The slot id is read once at construction, so later frame changes are not
                // reflected.
                this.slotId = GetSlotId(hilPort);
            }
            #endregion

            #region Accessor
            /// <summary>Gets the hil port.</summary>
            public IElement HilPort {
                get {
                    return this.hilPort;
                }
            }

            /// <summary>Gets the membership.</summary>
            public int Membership {
                get {
                    return this.membership;
                }
            }

            /// <summary>Gets the slot id.</summary>
            public int SlotId {
                get {
                    return this.slotId;
                }
            }
            #endregion

            #region Static helper functions
            /// <summary>
            /// Gets the slot id from a HiL-Port.
            /// </summary>
            /// <param name="hilPort">The hil port to fetch the slot id for.</param>
            /// <returns>The slot id of the frame triggering that has a reference to this HiL-Port.</returns>
            public static int GetSlotId(IElement hilPort) {
                // The first stimulation channel child is used; a port without one throws
                // ArgumentOutOfRangeException or similar here.
                IElement hilPortChannel = hilPort.GetChildren(EElementType.DataStimulationChannel)[0];
                // A frame reference that is not an IElement gives null here.
                IElement frame = hilPortChannel.GetParameter("ECUFrameRef").Value as IElement;
                return ElementParameterProvider.GetParameter<int>(frame, "SlotId");
            }
            #endregion
        }
        #endregion
    }
}
