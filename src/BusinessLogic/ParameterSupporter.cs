/*
 * Reacts to parameter edits by looking up the changed parameter's id in a table and running the
 * matching handler. Each handler adjusts dependent parameters on the same element or on its
 * redundant-frame parents, and some also notify the node configuration supporter passed in at
 * construction. Ids without an entry are ignored.
 */
using System;
using System.Collections.Generic;
using torneTec.FlexRayMM.FlexRayDataModel.Interfaces;
using torneTec.FlexRayMM.FlexRayConfigurationManager.Interfaces;

namespace torneTec.FlexRayMM.GUI.InternalDesign.BusinessLogic
{
   /// <summary>
   /// Unterstützung bei Optionsänderungen in der GUI
   /// </summary>
   internal class ParameterSupporter
   {
      private delegate void TwoParametersFunction<T1,T2>(T1 parameter1, T2 parameter2);

      /// <summary>
      /// Maps parameter ids to handlers; the TX and RX variants of one option share a handler,
      /// which tells them apart by the leading letter of the id.
      /// </summary>
      private Dictionary<string, TwoParametersFunction<IParameter, IElement>> functions;

      IdSPACENodeConfigurationSupporter supporter;

      public ParameterSupporter(IdSPACENodeConfigurationSupporter supporter)
      {
         this.supporter = supporter;

         functions = new Dictionary<string, TwoParametersFunction<IParameter, IElement>>();

         
         functions.Add("TXRawDataSLGeneration", RawDataSLGeneration);
         functions.Add("RXRawDataSLGeneration", RawDataSLGeneration);
         functions.Add("FlexRayKeyFrameType", FlexRayKeyFrameType);
         functions.Add("TXCRCAlgorithmId", CRCAlgorithmId);
         functions.Add("RXCRCAlgorithmId", CRCAlgorithmId);
         functions.Add("IsUsedAsAliveCounter", IsUsedAsAliveCounter);
      }

      public void ParameterChanged(IParameter parameter, IElement element)
      {
         TwoParametersFunction<IParameter,IElement> function;
         // Unknown ids fall through with no effect, so a new reaction only needs an entry added in
         // the constructor.
         if (functions.TryGetValue(parameter.Id, out function))
         {
            function(parameter,element);
         }
      }

      #region Event Handler

      private void IsUsedAsAliveCounter(IParameter parameter, IElement element)
      {
         supporter.SetAliveCounterProperty(element.Id);

         bool value = (bool)parameter.Value;
         // The alive-counter generation flag takes the new value and is configurable only when
         // that value is true.
         SetParameter(element, "GenerateTRCSignalAliveCounterVariables", value, value);
      }
      
      private static void CRCAlgorithmId(IParameter parameter, IElement element)
      {
         // Ids starting with "T" select the TX side, e.g. "TXCRCAlgorithmId" maps to
         // "TXCRCCalculationEnabled" and to dynamic redundant frames; any other id is treated as
         // RX with static redundant frames.
         bool IsTX = parameter.Id.StartsWith("T");
         string crcEnableName = IsTX ? "TXCRCCalculationEnabled" : "RXCRCCalculationEnabled";

         IParameter crcEnable = element.GetParameter(crcEnableName);
         // Choosing an algorithm turns CRC calculation on only if it was still null, so an
         // explicit false is kept; clearing the algorithm resets it to null.
         if (parameter.Value != null)
         {
            if (crcEnable.Value == null)
            {
               crcEnable.Value = true;
            }
         }
         else
         {
            crcEnable.Value = null;
         }

         EElementType elementType = IsTX ? EElementType.DynamicRedundantFrame : EElementType.StaticRedundantFrame;


         foreach (IElement parentElement in element.GetParents(elementType))
         {
            IParameter gen = parentElement.GetParameter("GenerateTRCPDUCRCVariables");
            if (parameter.Value != null)
            {
               gen.Configurable = true;
            }
            else
            {
               // Without an algorithm the PDU CRC variables cannot be enabled and are forced off.
               gen.Configurable = false;
               gen.Value = false;
            }
         }
      }

      private static void FlexRayKeyFrameType(IParameter parameter, IElement element)
      {
         // The start-enable flag stays configurable and is set true only for a startup key slot.
         bool isstartable = (EFlexRayKeySlotType)parameter.Value == EFlexRayKeySlotType.StartupFrame;
         SetParameter(element, "InitSLModelStartHWEnable", true, isstartable);
      }

      private void RawDataSLGeneration(IParameter parameter, IElement element)
      {
         bool istx = parameter.Id.StartsWith("T");
         bool bvalue = (bool)parameter.Value;
         EElementType elementType = istx ? EElementType.DynamicRedundantFrame : EElementType.StaticRedundantFrame;

         foreach (IElement parentElement in element.GetParents(elementType))
         {
            supporter.SetPayloadLengthManipulationProperty(element.Id, parentElement.Id);

            // The parent's raw-data flag follows the new value and is locked against editing.
            SetParameter(parentElement, "GenerateTRCPDURawDataVariables", false, bvalue);
         }

         if (bvalue)
         {
            // When enabled, the byte limit is preset from the payload length of the frame
            // referenced by ECUFrameRef and stays editable; when disabled it is cleared and
            // locked.
            IElement Frame = element.GetParameter("ECUFrameRef").Value as IElement;
            int value = (int)GetParameter<int?>(Frame, "PayloadLength");
            SetParameter(element, "MaxNumberOfSLRawDataBytes", (uint)value, true);
         }
         else
         {
            SetParameter<int?>(element, "MaxNumberOfSLRawDataBytes", null, false);
         }
      }

      #endregion Event Handler

      #region Helper

      internal static IParameter SetParameter<T>(IElement element, string parameterName, T value, bool configurable)
      {
         IParameter parameter = element.GetParameter(parameterName);
         parameter.Value = value;
         parameter.Configurable = configurable;

         return parameter;
      }

      internal static IParameter SetParameter<T>(IElement element, string parameterName, T value)
      {
         IParameter parameter = element.GetParameter(parameterName);
         if (parameter.Configurable)
         {
            parameter.Value = value;
         }

         return parameter;
      }

      protected T GetParameter<T>(IElement Element, string Key)
      {
         // Returns default(T), e.g. null for int?, when the element has no parameter with this
         // key.
         if (Element.GetParameters().ContainsKey(Key))
         {
            return (T)Element.GetParameter(Key).Value;
         }

         return default(T);
      }

      #endregion Helper
   }
}
