using System.Collections.Generic;
using System.Linq;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using TorneTec.Hbc.Data;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
    using static torneTec.FlexRayMM.GUI.InternalDesign.Tools.GlobalAccessor;
    /// <summary>
    ///     Helper to manage the xcp configuration user interface
    /// </summary>
    internal class XcpInformation
    {
        /// <summary>
        ///     Gets all xcp capable ecus.
        /// </summary>
        /// <returns>all XCP capable ecus.</returns>
        public IList<string> GetXcpEcus()
        {
            // Collects ShortNames, not entities, in the order TopNodes yields the ECUs; an empty
            // list means no ECU sends XCP frames.
            var xcpEcus = new List<string>();

            foreach (IObjectBase ecu in BDASHelper.KMatrixECUIfc.TopNodes)
            {
                if (IsXcpEcu(ecu))
                {
                    // A short name is added only for ECUs whose ports carry at least one XCP
                    // frame.
                    xcpEcus.Add(BDASHelper.KMatrixShortNameAccessor.GetValue(ecu));
                }
            }
            return xcpEcus;
        }

        /// <summary>
        ///     Gets the short name of the XCP master ecu. If the XCP master ecu is not specified null will be
        ///     returned.
        /// </summary>
        /// <returns>Shortname of the XCP master ecu</returns>
        public string GetXcpMasterEcuShortName()
        {
            // Only the first cluster is read; First() throws if the BusCfg model has no cluster.
            IObjectBase cluster = BDASHelper.BusCfgClusterIfc.TopNodes.First();
            string xcpMasterNodeId = ParameterAccess.
                GetParameter<string>(
                    cluster,
                    BDASHelper.BusCfgClusterIfc.Data.
                        XCPMasterNodeId);
            // A missing parameter means no master is set, which gives null instead of a lookup.
            if (xcpMasterNodeId != null)
            {
                // The stored node id is looked up in the KMatrix element table, so the id must
                // belong to a KMatrix ECU.
                return BDASHelper.KMatrixShortNameAccessor.GetValue((BDASHelper.KMatrixData.Entities.Element.
                    GetEntity(xcpMasterNodeId)));
            }

            return null;
        }

        /// <summary>
        ///     Returns true if any configured frame has the frame type STATIC_XCP or DYNAMIC_XCP.
        /// </summary>
        /// <returns>true if any configured frame has the frame type STATIC_XCP or DYNAMIC_XCP.</returns>
        public bool AreXcpFramesConfigured()
        {
            // Walks the BusCfg frames but reads the content type from the linked KMatrix frame,
            // because the type is stored in the KMatrix model.
            foreach (IObjectBase busCfgFrame in BDASHelper.BusCfgFrameIfc.TopNodes)
            {
                // First() throws if a BusCfg frame has no ECU frame reference.
                IObjectBase kmFrame = BDASHelper.BusCfgFrameIfc.Relations.ECUFrameRef.Children(busCfgFrame).First();
                var frameType = ParameterAccess.GetParameter<EFrameContentType?, EFrameContentType>(
                    kmFrame, BDASHelper.KMatrixFrameIfc.Data.FrameContentType);
                // A frame with no content type compares unequal to both values and is skipped.
                if (frameType == EFrameContentType.StaticXcp || frameType == EFrameContentType.DynamicXcp)
                {
                    // Returns at the first match; the remaining frames are not read.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///     Returns true if the given ecu has a frame with the frame type STATIC_XCP or DYNAMIC_XCP.
        /// </summary>
        /// <param name="ecu">ecu</param>
        /// <returns>true if the given ecu has a frame with the frame type STATIC_XCP or DYNAMIC_XCP.</returns>
        private static bool IsXcpEcu(IObjectBase ecu)
        {
            // Walks every port of the ECU and every frame under each port; it returns true at the
            // first XCP frame, and an ECU without ports or frames gives false.
            foreach (IObjectBase port in
                BDASHelper.KMatrixECUIfc.Relations.IsParentOfKMatrixAbstractPort.Children(ecu))
            {
                foreach (IObjectBase kmFrame in
                    BDASHelper.KMatrixAbstractPortIfc.Relations.IsParentOfKMatrixFrame.Children(port))
                {
                    var frameType = ParameterAccess.GetParameter<EFrameContentType?, EFrameContentType>(
                        kmFrame, BDASHelper.KMatrixFrameIfc.Data.FrameContentType);
                    if (frameType == EFrameContentType.StaticXcp || frameType == EFrameContentType.DynamicXcp)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
