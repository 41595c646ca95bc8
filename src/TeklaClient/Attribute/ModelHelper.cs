/*
 * Static helpers that map attribute and tree holders to database rows. convert_property gives the
 * row that GetAttrsSql fills in, while convert_tree maps a tree node. Each property row copies
 * whatever value project holds when the row is made.
 */
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Tekla.Structures.Model;
using Tekla.Structures.Model.Operations;
using TeklaClient.Sqlite;

namespace TeklaClient.Attribute
{
    //序列
    class ModelHelper
    {
        //工程
        public static string project;

        /// <summary>
        /// Maps Name to modelobject_class and objName, empty by default, to modelobject_diyname;
        /// level_node and id stay unset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static model_tree convert_tree(ElementTree m, int workInquire, string objName = "")
        {
            return new model_tree
            {
                modelobject_guid = m.Id,
                parent_guid = m.ParentId,
                modelobject_class = m.Name,
                modelobject_diyname = objName,
            };
        }

        //生成数据表
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<model_property> convert_property(ElementAttribute m, string objName = "")
        {
            // Always a single-row list. project is static, so every exporter writes the same project
            // value.
            return new List<model_property>
            {
                new model_property
                {
                    modelobject_guid = m.Id,
                    modelobject_proj = project,
                    property_class= objName,
                }
            };
        }
    }

}
