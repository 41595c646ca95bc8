/*
 * Collects a Tekla model export into SQLite rows and writes them in bulk. InitDb or InitDrawing
 * first sets the connection held in mSql. Each GetTreeDateAndAttrs overload then adds one tree row
 * at once on the caller's thread. When asked, it also starts a background task that gathers the
 * object's user properties into sqlpropertyList under the same tree id. In property mode,
 * CommitDb_tree and CommitDb wait for those tasks before they write. CommitDb_drawing writes the
 * lists filled by the AddModel_drawing methods, and Destroy drops the connection so later commits
 * have no database.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Tekla.Structures.Model;
using System.Threading;
using TeklaClient.Sqlite;
using TeklaClient.Entry;
using Tekla.Structures.Model.UI;
using System.Runtime.CompilerServices;
using log4net;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace TeklaClient.Attribute
{
	public class DbExporter
	{
		
		/// <summary>
		/// Connection used by every commit. InitDb and InitDrawing dispose the previous one
		/// whenever they replace it, and Destroy disposes it and sets it to null.
		/// </summary>
		public SqliteConnection mSql = null;

		//属性信息
		public  ConcurrentDictionary<string, List<model_property>> sqlpropertyList = new ConcurrentDictionary<string, List<model_property>>();
		//属性任务，提交前等待
		private ConcurrentBag<Task> propertyTasks = new ConcurrentBag<Task>();
		
		//模型树
		private List<model_tree> sqltreeList = new List<model_tree>();
        /// <summary>
        /// Drawing rows collected by AddModel_drawing; CommitDb_drawing writes them only when its
        /// mode is 0.
        /// </summary>
        public List<model_drawing> sqldrawingList = new List<model_drawing>();
		/// <summary>
		/// Rows collected by AddModel_drawing_rvtid; every CommitDb_drawing call replaces the table
		/// with them.
		/// </summary>
		public List<model_drawing_rvtid> sqldrawing_rvtidList = new List<model_drawing_rvtid>();

		//角码id
		public ConcurrentDictionary<string, string> sqlpropertyListDic = new ConcurrentDictionary<string, string>();

		//模型对象id_序号
		private int treeRowId = 0;
		/// <summary>
		/// Starts as IFC, so a first InitDb call in Tekla mode counts as a mode change and opens a
		/// connection. The property tasks read this field when they run, not when they are started.
		/// </summary>
		public Mode doMode = Mode.IFC;
		//语言类型：0 -> 英文，1 -> 中文
		public int languageType = 0;
        //图纸类型:1 -> 楼梯，0 -> 普通
        public int isExportInquire = 0;

        /// <summary>
        /// Opens a new connection only when the mode changes, or in IFC mode when none is open. In
        /// Tekla mode with no change and no connection, it returns false. The languageType
        /// parameter goes only to DBHelp; the languageType field that the property tasks read stays
        /// as it is. Any exception, including one from DBHelp, gives false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public bool InitDb(string workid, string dbPath,Mode domode,int isAdd,int languageType)
		{
			//本地物理数据库
			try
			{
                if(this.doMode!=domode)
				{
					if (mSql != null)
						mSql.Dispose();
					this.doMode = domode;
					mSql = SqliteConnection.GetIFCDbSql(workid, dbPath);
				}
				else if (domode==Mode.IFC&&mSql==null)
				{
					mSql = SqliteConnection.GetIFCDbSql(workid, dbPath);
				}
				if (mSql == null)
					return false;
				// Runs on every call that has a connection, also when the existing one is kept;
				// isAdd is passed on unchanged.
				DBHelp.InitProjLocalIFCDB(mSql.sqlDb,doMode,workid,isAdd,languageType);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Mode 0 replaces the whole tree table. Any other value waits for the property tasks, then
		/// deletes every property row and reinserts all collected lists.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CommitDb_tree(int workingInquire)
		{
			if (mSql == null)
			{

				{
					throw new Exception("数据库没有初始化");
				}
			}
			if(workingInquire==0)
			{
				//树
				DBHelp.deletetree(mSql.sqlDb);
				// Tree rows need no waiting, because GetTreeSql adds them on the caller's thread
				// before any task starts.
				mSql.BulkInsertAll(sqltreeList);
			}
			else
			{
				//属性
				WaitPropertyTasks();
				// The wait above comes first, so every finished task's list is already in
				// sqlpropertyList when the old rows are removed.
				DBHelp.deleteproperty(mSql.sqlDb);
				// One transaction wraps all lists. runInTransaction false keeps InsertAll from
				// opening its own, so the rows are committed together.
				mSql.sqlDb.BeginTransaction();
				foreach (var item in sqlpropertyList.Values)
				{
					mSql.sqlDb.InsertAll(item,runInTransaction:false);
				}
				mSql.sqlDb.Commit();
			}
            return true;
		}

		/// <summary>
		/// Follows the same two modes as CommitDb_tree. In property mode, however, it removes only
		/// the rows of objects collected in this run, so rows of other objects stay in the table.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CommitDb(int workingInquire)
		{
			//同步进数据
			if(workingInquire==0)
			{
				//树
				DBHelp.deletetree(mSql.sqlDb);
				mSql.BulkInsertAll(sqltreeList);
			}
			else
			{
				WaitPropertyTasks();
                foreach (var item in sqlpropertyList)
                {
                    // Keys are the tree ids the tasks used. Example: two collected objects lead to
                    // two deletes, then one transaction that inserts both lists.
                    DBHelp.deletePropertyByModelID(mSql.sqlDb, item.Key);
                }
				mSql.sqlDb.BeginTransaction();
				foreach(var item in sqlpropertyList.Values)
				{
					mSql.sqlDb.InsertAll(item,runInTransaction:false);
				}
				mSql.sqlDb.Commit();

			}
			return true;
		}

		/// <summary>
		/// Waits for the property tasks started so far. A task that failed stored no rows; its
		/// error is logged.
		/// </summary>
		private void WaitPropertyTasks()
		{
			try
			{
				// ToArray takes a snapshot, so tasks added after this point are not waited for.
				// WaitAll lets every task finish before it throws one AggregateException for the
				// failures. That exception is only logged, so the commit goes on.
				Task.WaitAll(propertyTasks.ToArray());
			}
			catch (AggregateException ex)
			{
				LogHelper.Error("属性任务失败", ex);
			}
		}

		/// <summary>
		/// A second call finds mSql null and just returns true. Afterwards CommitDb_tree throws and
		/// CommitDb_drawing returns false until InitDb or InitDrawing runs again.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Destroy()
		{
			//关闭数据库
			if (mSql != null)
            {
                mSql.Dispose();
            }
            mSql = null;
			return true;
		}

        /// <summary>
        /// The tree row is added before this returns, while the properties are gathered later on a
        /// pool task that gets tree.Id as its state. True is returned once the task starts, so a
        /// failure inside the task never reaches the catch here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetTreeDateAndAttrs(int workingInquire, Tekla.Structures.Model.Assembly assembly, string parentid)
		{
			try
			{
				ElementTree tree = new ElementTree();
				tree.ParentId = parentid;
				// Replace removes the type prefix from the ToString text; if the text lacks it,
				// the text is kept whole.
				tree.Name = assembly.ToString().Replace("Tekla.Structures.Model.Assembly:", "");
				tree.Id = assembly.Identifier.ToString().Replace("Tekla.Structures.Model.Identifier:", "");
				//建立树
				GetTreeSql(workingInquire, tree);
				// Only a value of exactly 1 starts a property task, while GetTreeSql and the
				// commits treat any non-zero value as property mode.
				if(workingInquire==1)
				{
					//建立属性
					var task = Task.Factory.StartNew<string>(state =>
					  {

						  var ListAttrs = new List<ElementAttributeItem>();
						  GetAttr(assembly, ListAttrs);
						  if (this.doMode==Mode.Tekla)
						  {
							  // Renames entries by their position in the list GetAttr filled:
							  // index 1 in Tekla mode, indexes 0, 1 and 3 otherwise. If the list
							  // is too short, the task faults and that object gets no property
							  // rows.
							  ListAttrs[1].Name = "AssemblyPos";
						  }
						  else
						  {
							  ListAttrs[0].Name = "AssemblyPos";
							  ListAttrs[1].Name = languageType == 0 ? "PartClass" : "PartType";
							  //4->构件类型英文名称  8 -> 构件类型英文名称
							  ListAttrs[3].Name = languageType == 0 ? "PartType" : "PartTypeCn";

						  }

						  // Added after the renames, so the GUID entry keeps its name in every
						  // mode.
						  ListAttrs.Add(new ElementAttributeItem("model_guid", assembly.Identifier.GUID.ToString(), "ExportDetailSet"));
						  var eltAttr = new ElementAttribute()
						  {
							  Id = (string)state,
							  ListAttrs = ListAttrs
						  };

						  // A null result comes from an exception in GetAttrsSql and leaves any
						  // earlier entry for this id in place. Otherwise the new list replaces
						  // it, so a repeated id keeps only the last rows.
						  var attrSql = GetAttrsSql(eltAttr);
						  if (attrSql != null)
							  sqlpropertyList[eltAttr.Id] = attrSql;
						  return (eltAttr.Id);
					  }, tree.Id);
					// Kept so the commits can wait for this task before writing.
					propertyTasks.Add(task);
					task.ContinueWith(t =>
					{
					});

				}
				

			}
			catch (Exception)
			{
				return false;
			}
			return true;

		}
		/// <summary>
		/// Uses the same flow as the assembly overload, but looks up entries by name instead of by
		/// position.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetTreeDateAndAttrs(int workingInquire, Tekla.Structures.Model.Part part, string parentid)
		{
			//Part 下的子组件只有Reinforcement,所以不用一直查
			try
			{
				//建立树
				ElementTree tree = new ElementTree();
				tree.ParentId = parentid;
				tree.Name = part.ToString().Replace("Tekla.Structures.Model.Part:", "");
				tree.Id = part.Identifier.ToString().Replace("Tekla.Structures.Model.Identifier:", "");
				GetTreeSql(workingInquire, tree);
				if(workingInquire==1)
				{
					//建立属性
					var task = Task.Factory.StartNew<string>(state =>
					 {

						 var ListAttrs = new List<ElementAttributeItem>();

						 GetAttr(part, ListAttrs);

						 //英/中文
						 if (this.doMode == Mode.Tekla)
						 {
							 // FirstOrDefault gives null for a missing name, so these two lookups
							 // and the PartPos lookup below need their entries. Without them the
							 // task faults and the part gets no rows.
							 ListAttrs.FirstOrDefault(p => p.Name == "PartType").Name = "AssemblyPosName";
							 ListAttrs.FirstOrDefault(p => p.Name == "PartPos").Name = "AssemblyPos";
						 }
						 else
						 {
							 //序号
							 ListAttrs.FirstOrDefault(p => p.Name == "PartPos").Name = "AssemblyPos";

							 // The order matters: every rename changes what the later lookups by
							 // name can find. In English no "Name" is left for the last one.
							 var eltClassItem = ListAttrs.Find(p => p.Name == (languageType == 0 ? "Name" : "PartType"));
							 // Example for any non-zero languageType: "PartType" is found and
							 // keeps its name, then the lookup below turns "Name" into
							 // "PartTypeCn".
							 if (eltClassItem != null)
								 eltClassItem.Name = languageType == 0 ? "PartClass" : "PartType";

							 //4->构件类型英文名称  8 -> 构件类型英文名称
							 var eltNameItem = ListAttrs.FirstOrDefault(p => p.Name == "Name");
							 if (eltNameItem != null)
								 eltNameItem.Name = languageType == 0 ? "PartType" : "PartTypeCn";
						 }
						 //GUID
						 ListAttrs.Add(new ElementAttributeItem("model_guid", part.Identifier.GUID.ToString(), "ExportDetailSet"));
						 var eltAttr = new ElementAttribute()
						 {
							 Id = (string)state,
							 ListAttrs = ListAttrs
						 };
						 var attrSql = GetAttrsSql(eltAttr);
						 if (attrSql != null)
							 sqlpropertyList[eltAttr.Id] = attrSql;
						 return (eltAttr.Id);
					 }, tree.Id);

					propertyTasks.Add(task);
					task.ContinueWith(t =>
					{
					});

				}
				

			}
			catch (Exception)
			{
				return false;
			}
			return true;

		}



		/// <summary>
		/// Appends one entry per user property with an empty set name, which becomes an empty
		/// property_class. Any exception, such as a null value or a corner point that is not a
		/// TeklaVector, silently ends the loop. Entries added before it stay in the list.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void GetAttr(ModelObject modelObject, List<ElementAttributeItem> ListAttrs)
		{
			try
			{
				var UDasets = modelObject.GetAllUserProperties();
				foreach (var att in UDasets)
				{
					var value = att.Value;
					if (att.Key == "minCornerPoint" || att.Key == "maxCornerPoint")
					{
						value = ((TeklaVector)value).GetJSONStringExt();
					}
					if (value is TimeSpan)
					{
						// Example: 26.5 hours gives "26小时30分钟". TotalHours is cut to whole hours,
						// and Minutes is only the part under one hour.
						value = string.Format("{0}小时{1}分钟", (int)((TimeSpan)value).TotalHours, ((TimeSpan)value).Minutes);
					}

					ListAttrs.Add(new ElementAttributeItem()
					{
						Name = att.Key,
						DisplayValue = value.ToString(),
						PropertySetName = ""
					});
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Unlike the other overloads, the tree id and the model_guid value here are the numeric
		/// Identifier.ID, not the Identifier text or the GUID. The bolt count is placed first,
		/// ahead of the user properties.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetTreeDateAndAttrs(int workingInquire, Tekla.Structures.Model.BoltGroup boltGroup, string parentid)
		{
			//螺栓有位置，但没有属性
			try
			{
				//建立树
				ElementTree tree = new ElementTree();
				tree.ParentId = parentid;
				tree.Name = boltGroup.ToString().Replace("Tekla.Structures.Model.BoltGroup:", "");
                tree.Id = boltGroup.Identifier.ID.ToString();
                GetTreeSql(workingInquire, tree);
				if(workingInquire==1)
				{
					var task = Task.Factory.StartNew<string>(state =>
					{

						var ListAttrs = new List<ElementAttributeItem>();
						//螺栓总数
						ListAttrs.Add(new ElementAttributeItem("Bolts", boltGroup.BoltPositions.Count.ToString(), "BaseQuantity"));
						GetAttr(boltGroup, ListAttrs);
                        // Added before the Tekla renames, which look up by name and so leave this
                        // entry alone.
                        ListAttrs.Add(new ElementAttributeItem("model_guid", boltGroup.Identifier.ID.ToString(), "ExportDetailSet"));
                        //英/中文
                        if (this.doMode == Mode.Tekla)
						{
							// Only Tekla mode renames here, and both names must exist or the task
							// faults.
							ListAttrs.FirstOrDefault(p => p.Name == "PartType").Name = "AssemblyPosName";
							ListAttrs.FirstOrDefault(p => p.Name == "PartPos").Name = "AssemblyPos";
						}

						var eltAttr = new ElementAttribute()
						{
							Id = (string)state,
							ListAttrs = ListAttrs

						};
						var attrSql = GetAttrsSql(eltAttr);
						if (attrSql != null)
							sqlpropertyList[eltAttr.Id] = attrSql;
						return (eltAttr.Id);
					}, tree.Id);
					propertyTasks.Add(task);
					task.ContinueWith(t =>
					{
					});
				}
				

			}
			catch (Exception)
			{
				return false;
			}
			return true;


		}

		/// <summary>
		/// Puts the total of single bars and bar groups first, then adds the user properties with
		/// every underscore removed from their names.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetTreeDateAndAttrs(int workingInquire, Tekla.Structures.Model.Reinforcement reinforcement, string parentid)
		{

			try
			{
				ElementTree tree = new ElementTree();
				tree.ParentId = parentid;
				tree.Name = reinforcement.ToString().Replace("Tekla.Structures.Model.Reinforcement:", "");
				tree.Id = reinforcement.Identifier.ToString().Replace("Tekla.Structures.Model.Identifier:", "");
				GetTreeSql(workingInquire, tree);
				if(workingInquire==1)
				{
					var task= Task.Factory.StartNew<string>(state =>
					{
						var ListAttrs = new List<ElementAttributeItem>();
						ListAttrs.Add(new ElementAttributeItem("Rebars", (reinforcement.GetReinforcingBars().Count + reinforcement.GetReinforcingBarsAsRebarGroups().Count).ToString(), "BaseQuantities"));

						GetAttr(reinforcement, ListAttrs);

						//反正是更改名称，万一会以为有BaseQuantities
						foreach (var item in ListAttrs)
						{
							// Example: a name "A_B_C" becomes "ABC".
							if (item.Name.Contains("_"))
							{
								item.Name = item.Name.Replace("_", "");
							}
						}
						// Added after the loop, so model_guid keeps its underscore; its value is
						// the numeric Identifier.ID.
						ListAttrs.Add(new ElementAttributeItem("model_guid", reinforcement.Identifier.ID.ToString(), "ExportDetailSet"));

						var eltAttr = new ElementAttribute()
						{
							Id = (string)state,
							ListAttrs = ListAttrs
						};
						var attrSql = GetAttrsSql(eltAttr);
						if (attrSql != null)
							sqlpropertyList[eltAttr.Id] = attrSql;
						return (eltAttr.Id);
					}, tree.Id);
					propertyTasks.Add(task);
					task.ContinueWith(t =>
					{
					});
				}
				

			}
			catch (Exception)
			{
				return false;
			}
			return true;

		}

		/// <summary>
		/// Puts the designed group and bar counts first, then the user properties and the numeric
		/// ID as model_guid. Nothing is renamed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool GetTreeDateAndAttrs(int workingInquire, Tekla.Structures.Model.RebarSet rebarSet, string parentid)
		{
			try
			{
				ElementTree tree = new ElementTree();
				tree.ParentId = parentid;
				tree.Name = rebarSet.ToString().Replace("Tekla.Structures.Model.RebarSet:", "");
				tree.Id = rebarSet.Identifier.ToString().Replace("Tekla.Structures.Model.Identifier:", "");
				GetTreeSql(workingInquire, tree);
				if(workingInquire==1)
				{
					var task = Task.Factory.StartNew<string>(state =>
				 {
					 var ListAttrs = new List<ElementAttributeItem>();

					 ListAttrs.Add(new ElementAttributeItem("DesignedRebarGroupCount", rebarSet.GetDesignedRebarGroupAmount().ToString(), "BaseQuantity"));
					 ListAttrs.Add(new ElementAttributeItem("DesignedRebarCount", rebarSet.GetDesignedRebarAmount().ToString(), "BaseQuantity"));

					 GetAttr(rebarSet, ListAttrs);
					 ListAttrs.Add(new ElementAttributeItem("model_guid", rebarSet.Identifier.ID.ToString(), "ExportDetailSet"));

					 var eltAttr = new ElementAttribute()
					 {
						 Id = (string)state,
						 ListAttrs = ListAttrs
					 };
					 var attrSql = GetAttrsSql(eltAttr);
					 if (attrSql != null)
						 sqlpropertyList[eltAttr.Id] = attrSql;
					 return (eltAttr.Id);
				 }, tree.Id);
					propertyTasks.Add(task);
					task.ContinueWith(t =>
					{
					});

				}
				

			}
			catch (Exception)
			{
				return false;
			}
			return true;

		}

		#region 建立树和属性
		/// <summary>
		/// Adds one model_tree row to sqltreeList. That list is plain and filled only here, so
		/// calls must not overlap. It returns false on an exception, and the callers do not read
		/// the result.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool GetTreeSql(int workingInquire, ElementTree elementTree)
		{
			if (elementTree == null) throw new ArgumentNullException(nameof(elementTree));
			try
			{
				model_tree model = new model_tree();
				// A null parent marks a root: its parent becomes "0", and its level is parsed from
				// its id, or set to 0 when the id is not a number.
				if (elementTree.ParentId == null)
				{
					elementTree.ParentId = "0";
					int levelId;
					int.TryParse(elementTree.Id, out levelId);
					elementTree.LevelId = levelId;
				}
                // Every caller passes a fresh ElementTree, so LevelId is 0 unless the root branch
                // above set it. A Bolt, RebarGroup or SingleRebar row under a non-null parent
                // therefore gets parent "0".
                if (elementTree.Name == "Bolt")
                {
                    elementTree.ParentId = elementTree.LevelId.ToString();
                }
                // These full names are left when the reinforcement overload's prefix strip did not
                // match; here they are shortened.
                if (elementTree.Name == "Tekla.Structures.Model.BaseReinforcing:RebarGroup")
                {
                    elementTree.Name="RebarGroup";
                    elementTree.ParentId = elementTree.LevelId.ToString();
                }
                if (elementTree.Name == "Tekla.Structures.Model.BaseReinforcing:SingleRebar")
                {
                    elementTree.Name = "SingleRebar";
                    elementTree.ParentId = elementTree.LevelId.ToString();
                }

                model.modelobject_class = elementTree.Name;
				model.modelobject_guid = elementTree.Id;
				model.parent_guid = elementTree.ParentId;
				model.modelobject_diyname = elementTree.Name;
				// In mode 0, level_node, filename and id stay unset; other modes number rows from
				// 1 with the Interlocked counter.
				if (workingInquire != 0)
				{
					Console.WriteLine("level_node为" + elementTree.LevelId);
					model.level_node = elementTree.LevelId.ToString();
					model.filename = "";
					model.id = Interlocked.Increment(ref treeRowId);
				}
                sqltreeList.Add(model);
				return true;

			}
			catch (Exception)
			{
				return false;
			}
		}
		/// <summary>
		/// Makes one row per attribute and skips null or whitespace values. The set name becomes
		/// property_class and ModelHelper.project becomes modelobject_proj. On an exception it returns
		/// null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private List<model_property> GetAttrsSql(ElementAttribute elementAttribute)
		{
			//批量达到效率，方法里面不能new连接
			if (elementAttribute == null) throw new ArgumentNullException(nameof(elementAttribute));
			try
			{
                List<model_property> list = new List<model_property>();
				foreach (var item in elementAttribute.ListAttrs)
				{
					if (!string.IsNullOrWhiteSpace(item.DisplayValue))
					{
						// convert_property returns a one-row list, so each kept attribute gets its
						// own fresh row. Example: values "A", " " and "B" give two rows.
						var model = ModelHelper.convert_property(elementAttribute, item.PropertySetName)[0];
						model.modelobject_guid = elementAttribute.Id;
						model.property_diyname = item.Name;
						model.property_value = item.DisplayValue;
						model.modelobject_proj = ModelHelper.project;
						list.Add(model);
					}
				}
				return list;

			}
			catch (Exception ex)
			{
				
				Console.WriteLine(ex.Message);
				return null;
			}

		}
		#endregion
		/// <summary>
		/// Reads back from the database. For each distinct object id the query finds, it builds
		/// AssemblyPos and PartClass attributes from DBHelp lookups and converts them with
		/// GetAttrsSql. The rows are returned, not stored or written, and an exception gives null.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<model_property> GetAssemblyPos()
		{
			try
			{
				//根据精确表单子
				List<model_property> list = new List<model_property>();
				//目标
				string sqlText = @"select distinct  model_metaobj.modelobject_guid from model_property,model_metaobj 
								where (model_property.modelobject_guid=model_metaobj.modelobject_guid and (model_metaobj.modelobject_diyname= 'Name' or
								model_metaobj.modelobject_diyname= 'PartType') and  model_property.modelobject_class = 'Tekla.Structures.Model.Part' and 
								 model_property.property_diyname = 'model_guid');";
				var objList = mSql.FindWithQuery<model_metaobj>(sqlText);
                if (objList != null && objList.Count > 0)
				{
					//属性
					for (int i=0;i<objList.Count;i++ )
					{
						var item = objList[i];
						ElementAttribute elementAttribute = new ElementAttribute();
						List<ElementAttributeItem> ListAttr = new List<ElementAttributeItem>();
						//序号1 -> 构件编号, 2 -> 构件类型名称
						ListAttr.Add(new ElementAttributeItem("AssemblyPos", DBHelp.GetModelPartPos(item.modelobject_guid), ""));
						ListAttr.Add(new ElementAttributeItem("PartClass", DBHelp.GetModelPartType(item.modelobject_guid), ""));
						elementAttribute.Id = item.modelobject_guid;
						elementAttribute.ListAttrs = ListAttr;
						list.AddRange(GetAttrsSql(elementAttribute));
					}
				}
				return list;
			}
			catch (Exception ex)
			{

				Console.WriteLine(ex.Message);
				return null;
			}
		}

        #region 条目
        /// <summary>
        /// These three public methods only fix the argument type and all go through
        /// ExportAttributeOne.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public EntryItem ExportAttributeOnePart(Part part)
        {
            return ExportAttributeOne(part);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EntryItem ExportAttributeOneBoltGroup(BoltGroup boltGroup)
        {
            return ExportAttributeOne(boltGroup);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EntryItem ExportAttributeOneReinforcement(Reinforcement reinforcement)
        {
            return ExportAttributeOne(reinforcement);
        }

        /// <summary>
        /// The entry's attribute holds the object's user properties and its "GUID Id".
        /// </summary>
        private EntryItem ExportAttributeOne(ModelObject modelObject)
        {
            // The copy means that adding "GUID Id" does not touch the dictionary Tekla returned. A
            // user property already named "GUID Id" is overwritten.
            var attribute = new Dictionary<string, object>(modelObject.GetAllUserProperties());
            attribute["GUID Id"] = modelObject.Identifier.GUID.ToString();
            return new EntryItem { attribute = attribute };
        }

        /// <summary>
        /// Passes the name straight to Exporter_Obj.GetLevleColor.
        /// </summary>
        public int GetLevleColor(string name)
        {
            return Exporter_Obj.GetLevleColor(name);
        }
        #endregion

        #region 图纸数据
        /// <summary>
        /// Appends to the drawing list; nothing is written until CommitDb_drawing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public bool  AddModel_drawing(model_drawing model)
        {
            try
            {
                sqldrawingList.Add(model);

            }
            catch (Exception)
            {
                return false;
            }
            return true ;
        }
		[MethodImpl(MethodImplOptions.NoInlining)]
        public bool AddModel_drawing_rvtid(model_drawing_rvtid model)
		{
            try
            {
                sqldrawing_rvtidList.Add(model);
            }
            catch (Exception)
            {
                return false;
            }

			return true;
		}
		/// <summary>
		/// Returns false when there is no connection. The rvtid table is rewritten in every mode,
		/// the drawing table only in mode 0, and each delete runs before its insert.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public bool CommitDb_drawing(int Workinquire)
        {
            if (mSql == null)
                return false;
            DBHelp.deletedrawing_rvtid(mSql.sqlDb);
            mSql.BulkInsertAll(sqldrawing_rvtidList);
            //模型导出
            if (Workinquire == 0)
            {
                DBHelp.deletedrawing(mSql.sqlDb);
                mSql.BulkInsertAll(sqldrawingList);
            }
            return true;

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool InitDrawing()
        {
            // Later commits write to the drawing database opened here; a connection opened before
            // by InitDb is disposed.
            var drawingDb = SqliteConnection.GetDrawingDb();
            // If GetDrawingDb gives back the connection already held, it is kept rather than
            // disposed.
            if (mSql != null && mSql != drawingDb)
                mSql.Dispose();
            mSql = drawingDb;
            return true;

        }
        #endregion
    }

}
