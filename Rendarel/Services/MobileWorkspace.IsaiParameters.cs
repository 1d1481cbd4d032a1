/*
 * Builds ParameterInfo descriptions of device variables from a parsed ISAI section list. One
 * overload starts from a Modbus slave point, the other from a main-file item. Both take the
 * display name from the isai_ext entries and the type and unit from the main-file item. They add
 * DisableFieldFor1x when an alarm entry acts on the variable, and fill min, max and tags from the
 * matching cfield variable.
 */
using Rendarel.Services.Contracts;
using Pribero.Compiler.DataModel;
using ObvaVex;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Modbus;
using ObvaVex.Targeting;
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Applica.Cpco;
using ObvaVex.Components.Services;
using Rendarel.Modbus;

namespace Rendarel.Services
{
    public partial class MobileWorkspace : WorkspaceDesignerViewModel
    {
        /// <summary>
        /// Type and unit come from the main-file item whose id equals point.varId, and writability
        /// comes from the point's own w flag. With no matching item, the type falls back to Item0.
        /// </summary>
        private static ParameterInfo CreateParameterInfo(ISAI_section_list sectionList, ISAI_ModbusSlavePointT point)
        {
            ISAI_MainFileItemT item = sectionList.isai_main?.Items?.FirstOrDefault(mainItem => mainItem.id == point.varId);
            ParameterInfo parameterInfo = new ParameterInfo()
            {
                DataKind = CpcoUtils.GetVarType(item?.type ?? ISAI_VarTypeT.Item0),
                Name = sectionList.isai_ext?.e?.FirstOrDefault(e => e.varId == point.varId)?.n,
                ReadOnly = point.w == ISAI_PointWriteT.Item0,
                Attributes = (uint)ParameterAttributeKind.AllowSimulation
            };
            // The unit falls back to the Item95 symbol when there is no item or its unit is not a
            // key in CatsList.
            parameterInfo.UomSymbol = item != null && CpcoUtils.CatsList.ContainsKey(item.uom) ? CpcoUtils.CatsList[item.uom] : CpcoUtils.CatsList[ISAI_VarUoMT.Item95];

            // An alarm whose actId equals the variable id ORs in DisableFieldFor1x and keeps
            // AllowSimulation.
            if (sectionList.isai_alm?.Items?.FirstOrDefault(a => a.actId == point.varId) != null)
            {
                parameterInfo.Attributes |= (uint)ParameterAttributeKind.DisableFieldFor1x;
            }

            // Only variables that have a cfield entry get Min, Max and TagsString; the others
            // leave them unset.
            var cfieldVar = sectionList.cfield?.vars.v.FirstOrDefault(variable => variable.id == point.varId);
            if (cfieldVar != null)
            {
                List<string> categories = new List<string>();
                // Each category id is mapped to its name. An unresolved id adds null, which
                // string.Join writes as empty, so names "A", null and "B" give "A,,B".
                cfieldVar.cat?.ForEach(c => categories.Add(sectionList.cfield?.cats?.cat?.FirstOrDefault(cat => cat.id == c.id)?.n));
                // Min is chosen by precedence: the literal minV, else the name of the ext entry
                // that minId points to, else the Base64 bytes of minVIEEE read as a single in
                // machine byte order. If all three are blank, Min stays unset.
                if (!string.IsNullOrWhiteSpace(cfieldVar.minV))
                    parameterInfo.Min = cfieldVar.minV;
                else if (!string.IsNullOrWhiteSpace(cfieldVar.minId))
                    parameterInfo.Min = sectionList.isai_ext?.e?.FirstOrDefault(e => e.varId == cfieldVar.minId)?.n;
                else if (!string.IsNullOrWhiteSpace(cfieldVar.minVIEEE))
                    parameterInfo.Min = BitConverter.ToSingle(Convert.FromBase64String(cfieldVar.minVIEEE), 0).ToString();

                // Max uses the same three-way precedence with the max fields.
                if (!string.IsNullOrWhiteSpace(cfieldVar.maxV))
                    parameterInfo.Max = cfieldVar.maxV;
                else if (!string.IsNullOrWhiteSpace(cfieldVar.maxId))
                    parameterInfo.Max = sectionList.isai_ext?.e?.FirstOrDefault(e => e.varId == cfieldVar.maxId)?.n;
                else if (!string.IsNullOrWhiteSpace(cfieldVar.maxVIEEE))
                    parameterInfo.Max = BitConverter.ToSingle(Convert.FromBase64String(cfieldVar.maxVIEEE), 0).ToString();

                // The interpolation $"{','}" is just ",", so the tags come out comma-separated.
                parameterInfo.TagsString = string.Join($"{','}", categories);
            }
            return parameterInfo;
        }

        /// <summary>
        /// This overload uses the item itself: lookups key on item.id, and writability comes from
        /// item.w. Because id and w are read directly, item must not be null.
        /// </summary>
        private static ParameterInfo CreateParameterInfo(ISAI_section_list sectionList, ISAI_MainFileItemT item)
        {
            ParameterInfo parameterInfo = new ParameterInfo()
            {
                DataKind = CpcoUtils.GetVarType(item?.type ?? ISAI_VarTypeT.Item0),
                Name = sectionList.isai_ext?.e?.FirstOrDefault(e => e.varId == item.id)?.n,
                ReadOnly = item.w == IsaiBoolT.Item0,
                Attributes = (uint)ParameterAttributeKind.AllowSimulation,
                UomSymbol = item != null && CpcoUtils.CatsList.ContainsKey(item.uom) ? CpcoUtils.CatsList[item.uom] : CpcoUtils.CatsList[ISAI_VarUoMT.Item95]
            };

            // The alarm check is the same as in the point overload, keyed on item.id.
            if (sectionList.isai_alm?.Items?.FirstOrDefault(a => a.actId == item.id) != null)
            {
                parameterInfo.Attributes |= (uint)ParameterAttributeKind.DisableFieldFor1x;
            }

            // Min, max and tags follow the same cfield rules as the point overload.
            var cfieldVar = sectionList.cfield?.vars.v.FirstOrDefault(variable => variable.id == item.id);
            if (cfieldVar != null)
            {
                List<string> categories = new List<string>();
                cfieldVar.cat?.ForEach(c => categories.Add(sectionList.cfield?.cats?.cat?.FirstOrDefault(cat => cat.id == c.id)?.n));
                if (!string.IsNullOrWhiteSpace(cfieldVar.minV))
                    parameterInfo.Min = cfieldVar.minV;
                else if (!string.IsNullOrWhiteSpace(cfieldVar.minId))
                    parameterInfo.Min = sectionList.isai_ext?.e?.FirstOrDefault(e => e.varId == cfieldVar.minId)?.n;
                else if (!string.IsNullOrWhiteSpace(cfieldVar.minVIEEE))
                    parameterInfo.Min = BitConverter.ToSingle(Convert.FromBase64String(cfieldVar.minVIEEE), 0).ToString();

                if (!string.IsNullOrWhiteSpace(cfieldVar.maxV))
                    parameterInfo.Max = cfieldVar.maxV;
                else if (!string.IsNullOrWhiteSpace(cfieldVar.maxId))
                    parameterInfo.Max = sectionList.isai_ext?.e?.FirstOrDefault(e => e.varId == cfieldVar.maxId)?.n;
                else if (!string.IsNullOrWhiteSpace(cfieldVar.maxVIEEE))
                    parameterInfo.Max = BitConverter.ToSingle(Convert.FromBase64String(cfieldVar.maxVIEEE), 0).ToString();

                parameterInfo.TagsString = string.Join($"{','}", categories);
            }
            return parameterInfo;
        }
    }
}
