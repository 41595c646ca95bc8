/*
 * Builds attribute records for Tekla model objects in the shared EntryParameter. For each part,
 * bolt group, reinforcement bar or rebar set, it asks DbExporter for an EntryItem, sets a numeric
 * type code, appends the item to aEntryItem, and records the object's model ID against a serial
 * number in the tractionPart ID map. Export handles parts first, then bolts and reinforcement,
 * then draws a title and, when lookType is 0, level markers. Parts always raise exportNum. Bolt
 * and reinforcement items raise it only when logWeld is false, and Export always passes true.
 */
using TeklaClient.Attribute;
using TeklaClient.Entry;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Helper;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using TeklaClient.Exceptions;

namespace TeklaClient
{
    public class Exporter_DB
    {
        public EntryParameter entryParameter;
        /// <summary>
        /// Replaced by reference at the start of Export, so each setIdList call writes into
        /// pEntryParameter.tractionPart.IdList itself.
        /// </summary>
        ConcurrentDictionary<string, string> idList = new ConcurrentDictionary<string, string>();
        DbExporter dbExporter = new DbExporter();
        /// <summary>
        /// Number of level points, 5000 units apart, that Dawing places after the marker at index
        /// 0. It must be at most 999 because the level arrays hold 1000 entries.
        /// </summary>
        public int index_level = 10;

        /// <summary>
        /// pEntryParameter 主要提供ID与路径
        /// </summary>
        /// <param name="modelObjects">所有零件列表</param>
        /// <param name="pEntryParameter">入口参数</param>
        public void Export(HashSet<ModelObject> modelObjects, EntryParameter pEntryParameter)
        {
            try
            {
                // The ID map is read before entryParameter is stored. A null tractionPart throws
                // here, before anything is exported.
                idList = pEntryParameter.tractionPart.IdList;
                entryParameter = pEntryParameter;
                //零件
                foreach (ModelObject modelObject in modelObjects)
                {
                    // Parts are handled in their own pass first, so their items come before bolt
                    // and rebar items in aEntryItem.
                    if (modelObject is Part)
                        this.ExportOnePart((Part)modelObject, entryParameter.tractionPart.GetSerialNumber(modelObject));
                }

                //螺栓与钢筋
                foreach (ModelObject modelObject in modelObjects)//循环部件
                {
                    // Second pass over the same set. Each object matches at most one branch, and
                    // parts and other types pass through with no effect.
                    if (modelObject is BoltGroup)//螺栓组
                        this.ExportOneBoltGroup((BoltGroup)modelObject, true, entryParameter.tractionPart.GetSerialNumber(modelObject));
                    else
                    {
                        if (modelObject is Reinforcement)//钢筋
                            this.ExportReinforcement((Reinforcement)modelObject, true, entryParameter.tractionPart.GetSerialNumber(modelObject));
                        else if (modelObject is RebarSet)
                            this.ExportRebarSet((RebarSet)modelObject, true, entryParameter.tractionPart.GetSerialNumber(modelObject));
                    }
                }
                // Runs only after both passes complete. An exception from either pass skips the
                // drawing.
                this.Dawing();
            }
            catch (BeAbortException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// The title is always drawn with the performent value. Level drawing happens only for
        /// lookType 0, and its errors are logged, not thrown.
        /// </summary>
        private void Dawing()
        {
            Draw_Titel title = new Draw_Titel();
            title.set_property("porAllList", entryParameter.performent);
            Draw_Level levelTitel = new Draw_Level();
            //指定展示方式
            //柱梁模式
            if (entryParameter.lookType == 0)
            {
                #region 初始化 标高数据 方便后续重新赋色使用！
                // Passed to drawLevelPoints with the points. It is the same X value used for the
                // marker entries below.
                string levelValues = "-1000000";
                // Layout: index 0 and every index above index_level hold the marker point at X =
                // -1000000. Indices 1..index_level step Y by 5000. With index_level 10: index 1 is
                // (0,0,0), index 2 is (0,5000,0), index 10 is (0,45000,0), and indices 11..999 are
                // markers.
                TeklaClient.Geo.DXFEntity.BasicPoint[] levelPoints = new TeklaClient.Geo.DXFEntity.BasicPoint[1000];
                Point[] levelPoint3d = new Point[1000];

                levelPoints[0] = new TeklaClient.Geo.DXFEntity.BasicPoint(-1000000, 0, 0);
                levelPoint3d[0] = new Point(-1000000, 0, 0);


                for (int i = 1, len = this.index_level; i <= len; i++)
                {
                    levelPoints[i] = new TeklaClient.Geo.DXFEntity.BasicPoint(0, 5000 * (i - 1), 0);
                    levelPoint3d[i] = new Point(0, 5000 * (i - 1), 0);
                }
                // len = 1000 - index_level - 1 fills exactly the remaining slots, index_level+1 up
                // to 999. With index_level 10 that is 989 entries.
                for (int i = 0, len = 1000 - this.index_level - 1; i < len; i++)
                {
                    levelPoints[i + this.index_level + 1] = new TeklaClient.Geo.DXFEntity.BasicPoint(-1000000, 0, 0);
                    levelPoint3d[i + this.index_level + 1] = new Point(-1000000, 0, 0);
                }
                #endregion
                try
                {
                    // A failure in either call is caught and logged, so Export still completes.
                    levelTitel.drawTitle(entryParameter, entryParameter.performent, new Point(0, 0, 0));
                    levelTitel.drawLevelPoints(levelPoints, levelValues, entryParameter.performent);
                }
                catch (Exception ex)
                {
                    //记录错误日志
                    LogHelper.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// Exports the secondaries first and the main part last, all under the assembly's ID. Each
        /// goes through the dispatcher, which passes logWeld false.
        /// </summary>
        private void ExportOneAss(Assembly pModelObject, string id)
        {
            ModelObjectEnumerator childrensModelObjects = pModelObject.GetSecondaries();
            foreach (ModelObject modelObject in childrensModelObjects)
            {
                this.ExportOneModelObject(modelObject, id);
            }
            if (pModelObject.MainPart != null)
                this.ExportOneModelObject(pModelObject.MainPart, id);
        }

        /// <summary>
        /// Dispatches with logWeld false, so bolt and reinforcement items reached this way are
        /// counted in exportNum.
        /// </summary>
        private void ExportOneModelObject(ModelObject pModelObject, string id)
        {
            if (pModelObject is Part)
            {
                this.ExportOnePart((Part)pModelObject, id);
                return;
            }
            if (pModelObject is BoltGroup)
            {
                this.ExportOneBoltGroup((BoltGroup)pModelObject, false, id);
                return;
            }
            if (pModelObject is Reinforcement)
            {
                this.ExportReinforcement((Reinforcement)pModelObject, false, id);
                return;
            }
            if (pModelObject is RebarSet)
                this.ExportRebarSet((RebarSet)pModelObject, false, id);
        }

        /// <summary>
        /// A null part adds nothing. Parts whose Class is exactly the string "6" become type 3, and
        /// all others type 1.
        /// </summary>
        private void ExportOnePart(Part part, string pID)
        {
            if (part == null)
                return;
            //部件类型
            short tmpItemType = 1;
            if (part.Class == "6")
                tmpItemType = 3;
            //获取部件属性
            EntryItem entryItem = this.dbExporter.ExportAttributeOnePart(part);
            //新增部件属性
            entryItem.type = tmpItemType;
            entryParameter.aEntryItem.Add(entryItem);
            // The key is the Tekla model ID as text; the value is the serial number passed in.
            ExportTasks.setIdList(idList, part.Identifier.ID.ToString(), pID);//添加模型ID存储
            this.entryParameter.exportState.exportNum++;//当前数量+1
        }

        private int GetLevleColor(string name)
        {
            return this.dbExporter.GetLevleColor(name);
        }

        /// <summary>
        /// Bolt groups get type 31, and their code comes from the "GUID Id" attribute that
        /// DbExporter filled. pID defaults to "0" when the caller gives none.
        /// </summary>
        private void ExportOneBoltGroup(BoltGroup pBoltGroup, bool logWeld, string pID = "0")
        {
            if (pBoltGroup == null)
                return;
            //部件类型
            short tmpItemType = 31;
            EntryItem entryItem = this.dbExporter.ExportAttributeOneBoltGroup(pBoltGroup);
            //编码
            entryItem.code = DataTypeTK.ObjectToString(entryItem.attribute["GUID Id"]);
            entryItem.type = tmpItemType;
            this.entryParameter.aEntryItem.Add(entryItem);
            ExportTasks.setIdList(idList, pBoltGroup.Identifier.ID.ToString(), pID);//添加模型ID存储
            //统计数目
            if (!logWeld)
                this.entryParameter.exportState.exportNum++;

        }

        /// <summary>
        /// Reinforcement gets type 11 and guid_name from the bar's own GUID. ExportRebarSet then
        /// overwrites that guid_name with the first bar's GUID of its set.
        /// </summary>
        private void ExportReinforcement(Reinforcement reinforcement, bool logWeld, string pID = "0")
        {
            if (reinforcement == null)
                return;
            short tmpItemType = 11;
            EntryItem entryItem = this.dbExporter.ExportAttributeOneReinforcement(reinforcement);
            //GUID
            entryItem.guid_name = reinforcement.Identifier.GUID.ToString();
            //部件类型
            entryItem.type = tmpItemType;
            this.entryParameter.aEntryItem.Add(entryItem);
            ExportTasks.setIdList(idList, reinforcement.Identifier.ID.ToString(), pID);//添加模型ID存储
            //统计数目
            if (!logWeld)
                this.entryParameter.exportState.exportNum++;

        }

        /// <summary>
        /// Each bar of a set becomes its own item. The item just added is then relabelled with the
        /// first bar's GUID, so all items from one set share one guid_name. A null or empty set
        /// adds nothing.
        /// </summary>
        private void ExportRebarSet(RebarSet rebarSet, bool logWeld, string pID = "0")
        {
            if (rebarSet == null)
                return;
            ModelObjectEnumerator reinforcementEnumerator = rebarSet.GetReinforcements();
            // The size check guarantees MoveNext finds a bar, so Current is valid on the next
            // line.
            if (reinforcementEnumerator.GetSize() <= 0)
                return;
            //钢筋属性 GUID
            reinforcementEnumerator.MoveNext();
            string firstBarGuid = reinforcementEnumerator.Current.Identifier.GUID.ToString();
            // Rewinds after reading the GUID so the foreach starts again at the first bar and
            // exports it too.
            reinforcementEnumerator.Reset();
            foreach (Reinforcement reinforcement in reinforcementEnumerator)
            {
                this.ExportReinforcement(reinforcement, logWeld, pID);
                // Relies on the previous call having appended this bar's item as the last entry of
                // aEntryItem.
                this.entryParameter.aEntryItem[this.entryParameter.aEntryItem.Count - 1].guid_name = firstBarGuid;
            }
        }
    }
}
