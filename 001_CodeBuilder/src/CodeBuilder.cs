using System;
using CodeBuilder.Properties;
using System.Text;
using System.Xml;

namespace CodeBuilder {
    /// <summary>
    /// 代码生器
    /// </summary>
    public class CodeBuilder {
        //XML文档
        private XmlDocument myXmlDocument = new XmlDocument();

        public string Company = string.Empty;

        /// <summary>
        /// Prefixes the generated namespace, e.g. Project "Shop" gives Shop.Domain or
        /// Shop.Persistence.
        /// </summary>
        public string Project = string.Empty;

        public string Author = string.Empty;

        public string YearCreated = string.Empty;

        public string DateCreated = string.Empty;

        /// <summary>
        /// Becomes the generated class name and the prefix of referenced companion classes:
        /// ClassName+"Table" for column constants and, in data-access code, ClassName+"Entity"; for
        /// "User" these are UserTable and UserEntity.
        /// </summary>
        public string ClassName = string.Empty;

        /// <summary>
        /// Matched exactly against each table node's child 2 text by GetXmlNode; BuilderTable also
        /// emits it as the TableName constant value.
        /// </summary>
        public string TableName = string.Empty;

        public string Description = string.Empty;

        /// <summary>
        /// Output buffer shared by all step methods; GetCodeCopyright swaps in a new instance, so
        /// anything appended before that call is discarded.
        /// </summary>
        public StringBuilder CodeText = new StringBuilder();

        public CodeBuilder() {

        }

        /// <summary>
        /// Replaces the empty default document; the given document must contain the model path used
        /// by GetXmlNode before any Builder method runs.
        /// </summary>
        public CodeBuilder(XmlDocument myXmlDocument) {
            this.myXmlDocument = myXmlDocument;
        }

        /// <summary>
        /// Chains to the document constructor, then stores the metadata as given; a null value
        /// shows up as empty text when concatenated into the output.
        /// </summary>
        public CodeBuilder(XmlDocument myXmlDocument,
                           string company,
                           string project,
                           string author,
                           string yearCreated,
                           string dateCreated,
                           string className,
                           string tableName,
                           string description) : this(myXmlDocument) {
            this.myXmlDocument = myXmlDocument;
            this.Company = company;
            this.Project = project;
            this.Author = author;
            this.YearCreated = yearCreated;
            this.DateCreated = dateCreated;
            this.ClassName = className;
            this.TableName = tableName;
            this.Description = description;
        }

        //代码类版权信息
        private void GetCodeCopyright() {
            // Starting a fresh buffer here makes this the required first step, so repeated builds
            // on one instance do not accumulate output.
            this.CodeText = new StringBuilder();
            this.CodeText.AppendLine("//------------------------------------------------------------");
            this.CodeText.AppendLine("// All Rights Reserved , Copyright (C) " + this.YearCreated + " , " + this.Company + " , Ltd .");
            this.CodeText.AppendLine("//------------------------------------------------------------");
            this.CodeText.AppendLine("");
        }

        //代码类引用
        //参数：false 实体类， true 数据表常量类
        private void GetCodeUsing(bool table) {
            this.CodeText.AppendLine("using System;");

            // Only the constants class (table true) omits System.Data; entity and data-access
            // classes both get it.
            if(!table) {
                this.CodeText.AppendLine("using System.Data;");
            }
        }

        //代码类引用
        private void GetCodeUsing() {
            this.GetCodeUsing(false);
        }

        //代码类命名空间
        //参数：false 实体类， true 数据表常量类
        private void GetCodeNamespace(string space, bool table) {
            this.CodeText.AppendLine("");
            // The brace opened next is closed by GetCodeEnd, so every Builder method must end with
            // that call.
            this.CodeText.AppendLine("namespace " + this.Project + "." + space);
            this.CodeText.AppendLine("{");

            // The check is on the space string, so the persistence usings win over the table flag;
            // they include the project's own Domain namespace, where the entity and table classes
            // are generated.
            if (space.Equals("Persistence")) {
                this.CodeText.AppendLine(" using MIVATRO.Common;");
                this.CodeText.AppendLine(" using MIVATRO.Common.Domain;");
                this.CodeText.AppendLine(" using MIVATRO.Common.Utilities;");
                this.CodeText.AppendLine(" using MIVATRO.Common.DbUtilities;");
                this.CodeText.AppendLine(" using MIVATRO.Common.Persistence;");
                this.CodeText.AppendLine(" using " + this.Project + ".Domain;");
            }
            else if (!table) {
                this.CodeText.AppendLine("  using MIVATRO.Common.Utilities;");
            }

            this.CodeText.AppendLine("");
        }

        //代码类命名空间
        private void GetCodeNamespace(string space) {
            this.GetCodeNamespace(space, false);
        }

        //代码类说明、版本信息
        private void GetCodeRemark() {
            // Emits a doc header with class name, description, author and creation date, with the
            // version fixed at 1.0, followed by a Serializable attribute that applies to the class
            // declared next.
            this.CodeText.AppendLine(" /// <summary>");
            this.CodeText.AppendLine(" /// " + this.ClassName);
            this.CodeText.AppendLine(" /// " + this.Description);
            this.CodeText.AppendLine(" ///");
            this.CodeText.AppendLine(" /// 修改纪录");
            this.CodeText.AppendLine(" ///");
            this.CodeText.AppendLine(" ///\t\t" + this.DateCreated + " 版本：1.0 " + this.Author + " 创建代码。");
            this.CodeText.AppendLine(" ///");
            this.CodeText.AppendLine(" /// 版本：1.0");
            this.CodeText.AppendLine(" ///");
            this.CodeText.AppendLine(" /// <author>");
            this.CodeText.AppendLine(" ///\t\t<name>" + this.Author + "</name>");
            this.CodeText.AppendLine(" ///\t\t<date>" + this.DateCreated + "</date>");
            this.CodeText.AppendLine(" /// </author>");
            this.CodeText.AppendLine(" /// </summary>");
            this.CodeText.AppendLine(" [Serializable]");
        }

        //代码类名称        
        private void GetCodeClassName(bool persistence) {
            this.CodeText.AppendLine(" public class " + this.ClassName);
            // AppendLine has already ended the class line, so the base list starts the next line
            // and joins the opening brace as " : BaseDao, IBaseDao {", which still forms a valid
            // declaration.
            if (persistence)
                this.CodeText.Append(" : BaseDao, IBaseDao");
            this.CodeText.AppendLine(" {");
        }

        //代码类名称
        private void GetCodeClassName() {
            this.GetCodeClassName(false);
        }

        //代码数据表常量字段：表名及字段
        private void GetCodeTableColumn(string tableName) {
            this.CodeText.AppendLine(" public static String TableName = \"" + tableName + "\"; // " + this.Description);

            // Returns null when no table matches TableName, and the loop below then throws on its
            // first member access, so the table must exist in the document.
            XmlNode myXmlNode = this.GetXmlNode(tableName);

            //取得数据表字段列表
            for (int i = 0; i < myXmlNode.ChildNodes[7/*table节点位置*/].ChildNodes.Count; i++) {
                // Each column node's child 2 is the column code and child 1 its display name; code
                // "UserName" emits Field_UserName = "UserName" with the display name as a trailing
                // comment.
                string code = myXmlNode.ChildNodes[7].ChildNodes[i].ChildNodes[2].InnerText;
                string name = myXmlNode.ChildNodes[7].ChildNodes[i].ChildNodes[1].InnerText;               

                //表字段赋值
                this.CodeText.AppendLine(" public static String Field_" + code + " = \"" + code + "\"; // " + name);
            }
        }

        //实体类构造函数等
        private void GetCodeEntityClass() {
            // The generated DataTable and DataRow constructors delegate to GetFromDT and
            // GetFromDR; GetFromDR is emitted separately by GetCodeEntity.
            this.CodeText.AppendLine("public " + this.ClassName + "()");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine("}");
            this.CodeText.AppendLine("public " + this.ClassName + "(DataTable myDataTable)");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine("this.GetFromDT(myDataTable);");
            this.CodeText.AppendLine("}");
            this.CodeText.AppendLine("public " + this.ClassName + "(DataRow myDataRow)");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine("this.GetFromDR(myDataRow);");
            this.CodeText.AppendLine("}");
            this.CodeText.AppendLine("public " + this.ClassName + " GetFromDT(DataTable myDataTable)");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine("foreach (DataRow myDataRow in myDataTable.Rows)");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine("this.GetFromDR(myDataRow);");
            // The emitted loop stops after the first row, so only that row is loaded; an empty
            // table leaves the entity unchanged and still returns it.
            this.CodeText.AppendLine("break;");
            this.CodeText.AppendLine("}");
            this.CodeText.AppendLine("return this;");
            this.CodeText.AppendLine("}");
        }

        //根据数据表获取表结构XmlNode
        private XmlNode GetXmlNode(string tableName) {
            XmlNode myXmlNode = null;
            // Matches elements by local name and namespace URI, so element prefixes in the
            // document do not matter; if the path is missing, SelectSingleNode yields null and
            // reading ChildNodes on it throws.
            string xpath = "/Model/*[local-name()='RootObject' and namespace-uri()='object'][1]/*[local-name()='Children' and namespace-uri()='collection'][1]/*[local-name()='Model' and namespace-uri()='object'][1]/*[local-name()='Tables' and namespace-uri()='collection'][1]";
            XmlNodeList myXmlNodeList = this.myXmlDocument.SelectSingleNode(xpath).ChildNodes;
            // First match wins: with two table nodes of the same name, the earlier one is
            // returned.
            foreach (XmlNode myChildXmlNode in myXmlNodeList) {
                // String.Equals compares ordinally and case-sensitively, so "user" does not match
                // "User".
                if (myChildXmlNode.ChildNodes[2].InnerText.Equals(tableName)) {
                    myXmlNode = myChildXmlNode;
                    break;
                }
            }
            return myXmlNode;
        }
               
        //获取实体列表代码
        private void GetCodeEntityDao(XmlNode myXmlNode) {

            // These columns are set explicitly by the generated AddEntity and UpdateEntity (ID,
            // creator and modifier, with database timestamps), so SetEntity leaves them out.
            string[] arrayColumn = {"ID","CreateDate","CreateUserID","ModifyUserID","ModifyDate"};

            for(int i=0;i<myXmlNode.ChildNodes[7].ChildNodes.Count;i++){
                bool isDefault = false;
                string code = myXmlNode.ChildNodes[7].ChildNodes[i].ChildNodes[2].InnerText;

                // For columns ID, Name and ModifyDate only Name gets a SetValue line; the match is
                // case-sensitive, so a column coded "id" would still be emitted.
                for (int j = 0; j < arrayColumn.Length; j++) {
                    if (arrayColumn[j].Equals(code)) {
                        isDefault = true;
                        break;
                    }
                }

                if (!isDefault) {
                    this.CodeText.AppendLine("mySQLBuilder.SetValue(" + this.ClassName + "Table.Field_" + code + ", my" + this.ClassName + "Entity." + code + ");");
                }           
            }          
        }

        //获取实体类字段代码
        private void GetCodeEntityColumn(XmlNode myXmlNode) {
           
            for (int i = 0; i < myXmlNode.ChildNodes[7].ChildNodes.Count; i++) {
                string code = myXmlNode.ChildNodes[7].ChildNodes[i].ChildNodes[2].InnerText;
                string name = myXmlNode.ChildNodes[7].ChildNodes[i].ChildNodes[1].InnerText;
                // Lower-cases the first letter for the backing field, so "UserName" gives
                // "userName"; an empty code makes Substring throw.
                string field = code.Substring(0, 1).ToLower() + code.Substring(1);
                // Without this special case "ID" would become "iD".
                if (code.Equals("ID")) {
                    field = "id";
                }
               
                // Every column becomes a string property whatever its database type, matching the
                // ConvertToString calls emitted by GetCodeEntity.
                this.CodeText.AppendLine("private string " + field + " = null;");
                this.CodeText.AppendLine("/// <summary>");
                this.CodeText.AppendLine("/// " + name);
                this.CodeText.AppendLine("/// </summary>");
                this.CodeText.AppendLine("public string " + code);
                this.CodeText.AppendLine("{");
                this.CodeText.AppendLine("get");
                this.CodeText.AppendLine("{");
                this.CodeText.AppendLine(" return this." + field + ";");
                this.CodeText.AppendLine("}");
                this.CodeText.AppendLine("set");
                this.CodeText.AppendLine("{");
                this.CodeText.AppendLine(" this." + field + " = value;");
                this.CodeText.AppendLine("}");
                this.CodeText.AppendLine("}");
            }
        }

        //实体类的GetFromDR()方法
        private void GetCodeEntity(XmlNode myXmlNode) {
            this.CodeText.AppendLine("public " + this.ClassName + " GetFromDR(DataRow myDataRow)");
            this.CodeText.AppendLine("{");
            // Field constants come from the companion ClassName+"Table" class, which BuilderTable
            // generates separately.
            string table = this.ClassName + "Table";
            //取得数据表字段列表
            for (int i = 0; i < myXmlNode.ChildNodes[7].ChildNodes.Count; i++) {
                string code = myXmlNode.ChildNodes[7].ChildNodes[i].ChildNodes[2].InnerText;
               
                // For ClassName "User" and code "Name" this emits this.Name =
                // BaseBusinessLogic.Instance.ConvertToString(myDataRow[UserTable.Field_Name]);
                this.CodeText.AppendLine(" this." + code + " = BaseBusinessLogic.Instance.ConvertToString(myDataRow[" + table + ".Field_" + code + "]);");
            }
            this.CodeText.AppendLine("return this;");
            this.CodeText.AppendLine("}");
        }

        //数据访问层构造函数等
        private void GetCodeClassDao(XmlNode myXmlNode) {

            this.CodeText.AppendLine("public " + this.ClassName + "()");
            this.CodeText.AppendLine("{");
            // The generated parameterless constructor sets the base class's current table; the
            // other three constructors chain to it, so it runs first.
            this.CodeText.AppendLine(" base.CurrentTableName = " + this.ClassName + "Table.TableName;");
            this.CodeText.AppendLine("}");

            this.CodeText.AppendLine("public " + this.ClassName + "(IDbHelper dbHelper): this()");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine(" this.DbHelper = dbHelper;");
            this.CodeText.AppendLine("}");

            this.CodeText.AppendLine("public " + this.ClassName + "(BaseUserInfo userInfo) : this()");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine(" this.UserInfo = userInfo;");
            this.CodeText.AppendLine("}");

            this.CodeText.AppendLine("public " + this.ClassName + "(IDbHelper dbHelper, BaseUserInfo userInfo) : this(dbHelper)");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine(" this.UserInfo = userInfo;");
            this.CodeText.AppendLine("}");

            //插入
            this.CodeText.AppendLine("public String Add(" + this.ClassName + "Entity my" + this.ClassName + "Entity)");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine(" return this.AddEntity(my" + this.ClassName + "Entity);");
            this.CodeText.AppendLine("}");

            //更新
            this.CodeText.AppendLine("public int Update(" + this.ClassName + "Entity my" + this.ClassName + "Entity)");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine(" return this.UpdateEntity(my" + this.ClassName + "Entity);");
            this.CodeText.AppendLine("}");

            this.CodeText.AppendLine("");

            //插入
            this.CodeText.AppendLine("public String AddEntity(" + this.ClassName + "Entity my" + this.ClassName + "Entity)");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine("String returnValue = String.Empty;");
            // The emitted insert takes a sequence value for the table before building the
            // statement and stores it as the ID.
            this.CodeText.AppendLine("String sequence = BaseSequenceDao.Instance.GetSequence(this.DbHelper, " + this.ClassName + "Table.TableName);");
            this.CodeText.AppendLine("SQLBuilder mySQLBuilder = new SQLBuilder();");
            this.CodeText.AppendLine("mySQLBuilder.BeginInsert(this.DbHelper, " + this.ClassName + "Table.TableName);");
            this.CodeText.AppendLine("mySQLBuilder.SetValue(" + this.ClassName + "Table.Field_ID, sequence);");
            // SetEntity writes the non-audit columns; creator ID and creation time are added after
            // it.
            this.CodeText.AppendLine("this.SetEntity(mySQLBuilder, my" + this.ClassName + "Entity);");

            this.CodeText.AppendLine("mySQLBuilder.SetValue(" + this.ClassName + "Table.Field_CreateUserID, this.UserInfo.ID);");
            this.CodeText.AppendLine("mySQLBuilder.SetDBNow(" + this.ClassName + "Table.Field_CreateDate);");
            
            // The generated method returns the new ID only if the insert affected at least one
            // row, otherwise an empty string.
            this.CodeText.AppendLine("return mySQLBuilder.EndInsert() > 0 ? sequence : String.Empty;");
            this.CodeText.AppendLine("}");


            //更新
            this.CodeText.AppendLine("public int UpdateEntity(" + this.ClassName + "Entity my" + this.ClassName + "Entity)");
            this.CodeText.AppendLine("{");
            this.CodeText.AppendLine("SQLBuilder mySQLBuilder = new SQLBuilder();");
            this.CodeText.AppendLine("mySQLBuilder.BeginUpdate(this.DbHelper, " + this.ClassName + "Table.TableName);");
            this.CodeText.AppendLine("this.SetEntity(mySQLBuilder, my" + this.ClassName + "Entity);");
            this.CodeText.AppendLine("mySQLBuilder.SetValue(" + this.ClassName + "Table.Field_ModifyUserID, this.UserInfo.ID);");
            this.CodeText.AppendLine("mySQLBuilder.SetDBNow(" + this.ClassName + "Table.Field_ModifyDate);");
            // The generated update targets the row whose ID equals the entity's ID and returns
            // EndUpdate's result.
            this.CodeText.AppendLine("mySQLBuilder.SetWhere(" + this.ClassName + "Table.Field_ID, my" + this.ClassName + "Entity.ID);");
            this.CodeText.AppendLine("return mySQLBuilder.EndUpdate();");            
            this.CodeText.AppendLine("}");

            //私有方法，用于新增及插入时对应数据表插入个更新值
            this.CodeText.AppendLine("private void SetEntity(SQLBuilder mySQLBuilder, " + this.ClassName + "Entity my" + this.ClassName + "Entity)");
            this.CodeText.AppendLine("{");
            // The SetEntity body is built from the table's columns, minus the audit columns listed
            // in GetCodeEntityDao.
            this.GetCodeEntityDao(myXmlNode);
            this.CodeText.AppendLine("}");
        }
        
        //代码最后语法
        private void GetCodeEnd() {
            //类结尾：两个}
            this.CodeText.AppendLine(" }");

            //命名空间结尾
            this.CodeText.AppendLine("}");
        }

        //创建数据表常量类代码
        public string BuilderTable() {
            this.GetCodeCopyright();
            this.GetCodeUsing(true);
            // true suppresses the Utilities using, so the constants class imports only System.
            this.GetCodeNamespace("Domain",true);
            this.GetCodeRemark();
            this.GetCodeClassName();
            this.GetCodeTableColumn(this.TableName);
            this.GetCodeEnd();
            return this.CodeText.ToString();
        }

        //创建实体类代码
        public string BuilderEntity() {
            this.GetCodeCopyright();
            this.GetCodeUsing();
            this.GetCodeNamespace("Domain");
            this.GetCodeRemark();
            this.GetCodeClassName();
            this.GetCodeEntityClass();
            // One node feeds both GetFromDR and the property list, so both cover the same columns
            // in the same order.
            XmlNode myXmlNode = this.GetXmlNode(this.TableName);
            this.GetCodeEntity(myXmlNode);
            this.GetCodeEntityColumn(myXmlNode);
            this.GetCodeEnd();
            return this.CodeText.ToString();
        }

        //创建数据访问层代码
        public string BuilderDao() {
            this.GetCodeCopyright();
            this.GetCodeUsing();
            // The Persistence space adds the shared usings and the project's Domain namespace,
            // where the Entity and Table classes the generated code refers to are emitted.
            this.GetCodeNamespace("Persistence");
            this.GetCodeRemark();
            // true adds BaseDao and IBaseDao as the base list.
            this.GetCodeClassName(true);
            XmlNode myXmlNode = this.GetXmlNode(this.TableName);
            this.GetCodeClassDao(myXmlNode);
            this.GetCodeEnd();
            return this.CodeText.ToString();
        }
    }
}
