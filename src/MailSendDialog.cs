/*
 * Builds an HTML mail about a list of repository objects and hands it to Outlook for the user to
 * review and send. The user picks users or groups, extra addresses, a subject and a rich-text
 * body, or loads them from mail templates kept in the user settings. Each recipient change expands
 * groups into unlocked member users, checks their read access to every object id and binds the
 * results to the recipient grid as a DataTable. Before preview or send, buildEffectiveTemplate
 * takes addresses from that table and replaces [PART:...] markers with object links, storing the
 * result in m_effectiveTemplate for sendMailOutlook. ObjectIDList and the URL bases must be set
 * before the dialog loads, because OnLoad already applies a template and runs the access check.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraEditors;
using ECMCommander.Configuration;
using ECMCommander.Interfaces;
using Microsoft.Win32;
using Sysworx.Runtime.InteropServices.MAPI;

using DevExpress.XtraTab;
using DevExpress.XtraGrid.Views.Base;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using System.Reflection;



using System.Runtime.InteropServices;






namespace ECMCommander.UI
{
	[Guid("9D02ABD9-426E-46b4-A73B-1AAB6DC069FA"),ComVisible(true),ProgId("ECMCommander.MailSendDialog")]
    public partial class MailSendDialog : XtraForm
    {        
        #region vars

        /// <summary>
        /// Template last applied or saved. Its name is suggested when saving, and entering the same
        /// name again, ignoring case, overwrites it instead of adding a new template.
        /// </summary>
        MailTemplate m_currentTemplate = null;
        string m_defaultDomain = null;
        string m_docUrlBase = null;
        string m_docUrlBaseFolder = null;
        /// <summary>
        /// Rebuilt by buildEffectiveTemplate on every preview and send; holds the resolved
        /// addresses and the body with markers expanded, and sendMailOutlook reads only this
        /// object.
        /// </summary>
        MailTemplate m_effectiveTemplate = null;
        /// <summary>
        /// Object ids used for access checks and document links; when null, no access check is done
        /// and the link markers expand to an empty string.
        /// </summary>
        string[] m_objectIDList = null;
        UserSettings m_userSettings = null;

		/// <summary>
		/// Full user list loaded once; group membership is resolved against it, so later changes on
		/// the server are not seen while the dialog is open.
		/// </summary>
		ELOUserInfoList m_userInfos = null;

        #endregion

        



        #region Construct., OnLoad & public members
        public  MailSendDialog()
        {
            InitializeComponent();

            // Settings and the user list are loaded here because OnLoad applies a template, which
            // triggers the recipient check that needs both.
            m_userSettings=UserSettings.GetDefault();
			m_userInfos=AppEngine.IXWrapperInterface.GetUserInfos(null,true);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        
            // Falls back to the template named "Standard"; if no template of that name exists, the
            // fields keep their current contents.
            string lastTemplateName=m_userSettings.LastMailTemplate;
            if (string.IsNullOrEmpty(lastTemplateName)) lastTemplateName="Standard";

            if (!string.IsNullOrEmpty(lastTemplateName))
            {
                MailTemplate mt = m_userSettings.MailTemplates.GetByName(lastTemplateName);
                if (mt != null) applyMailTemplate(mt);
            }
            
        }
        /// <summary>
        /// Rebuilds the template submenu: one button per stored template, sorted by Array.Sort with
        /// MailTemplate's own comparison, each carrying its template in Tag for itm_ItemClick, then
        /// a separated "Verwalten..." entry. It runs from the focus timer and after every save or
        /// manage action so the menu matches the settings.
        /// </summary>
        private void refreshMailTemplates()
        {
            MailTemplate[] mailTemplates = m_userSettings.MailTemplates.ToArray();
            Array.Sort(mailTemplates);

            miMailTemplates.ItemLinks.Clear();
            foreach (MailTemplate mt in mailTemplates)
            {
                BarButtonItem itm = new BarButtonItem();
                itm.Caption = mt.Name;
                itm.Tag=mt;
                itm.ItemClick += new ItemClickEventHandler(itm_ItemClick);
                miMailTemplates.ItemLinks.Add(itm);
                
            }
            BarButtonItem itmManage = new BarButtonItem();
            itmManage.Caption = "Verwalten...";
            itmManage.ItemClick += new ItemClickEventHandler(itmManage_ItemClick);
            miMailTemplates.ItemLinks.Add(itmManage).BeginGroup = true;
        
        
            // Forces the bar manager to finish initialization so the items created above are
            // registered with it.
            barManager1.ForceInitialize();
        }

        private void itmManage_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (SimpleManageRecordsDialog mgmtDlg = new SimpleManageRecordsDialog())
            {
                // The dialog edits the settings' template collection itself; only on OK are the
                // settings saved and the menu rebuilt.
                mgmtDlg.DataSource=m_userSettings.MailTemplates;

                if (mgmtDlg.ShowDialog()==DialogResult.OK)
                {
                    m_userSettings.Save();
                    refreshMailTemplates();
                }
            }
        }

        private void itm_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The template comes from the Tag set in refreshMailTemplates.
            MailTemplate mt = (MailTemplate)e.Item.Tag;
            applyMailTemplate(mt);
        }

        /// <summary>
        /// Fills subject, body, user recipients and extra addresses, then calls the recipient
        /// handler directly so the grid is recomputed for the new list. The template becomes
        /// current and its name is persisted, so OnLoad reapplies it next time.
        /// </summary>
        private void applyMailTemplate(MailTemplate mt)
        {
            txtSubject.Text=mt.Subject;
            richEditControl1.HtmlText=mt.HtmlText;
            usRecipients.UserNameList=mt.Recipients;
            txtEmailRecipients.Text=mt.AdditionalRecipients;
            usRecipients_UserChanged(usRecipients,new EventArgs());

            m_currentTemplate=mt;
            m_userSettings.LastMailTemplate=mt.Name;
            m_userSettings.Save();
        }

        private void miClose_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Sets Cancel as the result and hides the dialog.
            DialogResult=DialogResult.Cancel;
            Hide();
        }

        private void miSend_ItemClick(object sender, ItemClickEventArgs e)
        {
            List<string> errorList = new List<string>();

            
            if (errorList.Count > 0)
            {
                MessageBox.Show("E-Mail kann aus folgenden Gründen nicht versendet werden:\r\n\r\n" + string.Join("\r\n", errorList.ToArray()), "PROBLEM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Reads the counts from the grid's table: code 1 means no read access, code 2 no
            // address. With two code-1 rows and one code-2 row the question starts with "ACHTUNG:
            // 2 Empfänger ohne Leserecht und 1 Empfänger ohne E-Mail Adresse gefunden." With no
            // table both counts are 0 and no question is asked.
            DataTable dtErrors = (DataTable)gcRecipients.DataSource;
            int numUsersWithoutReadAccess = (dtErrors == null? 0: dtErrors.Select("[ErrorCode] = 1").Length);
            int numUsersWithoutEmail = (dtErrors == null ? 0 : dtErrors.Select("[ErrorCode] = 2").Length);
            if (numUsersWithoutReadAccess>0 || numUsersWithoutEmail>0)
            {
                List<string> warning=new List<string>();
                if (numUsersWithoutReadAccess>0) warning.Add(string.Format("{0} Empfänger ohne Leserecht",numUsersWithoutReadAccess));
                if (numUsersWithoutEmail > 0) warning.Add(string.Format("{0} Empfänger ohne E-Mail Adresse", numUsersWithoutEmail));

                string warningString = "ACHTUNG: " + string.Join(" und ", warning.ToArray()) +  " gefunden.\r\n\r\n" +
                                       "Empfänger ohne Leserecht können Dokumentlinks nicht öffnen, Empfänger ohne Emailadressen werden ignoriert.\r\n\r\n" +
                                       "Wollen Sie fortfahren?";
                if (MessageBox.Show(warningString, "FRAGE", MessageBoxButtons.YesNo, MessageBoxIcon.Question)==DialogResult.No)
                    return;                
            }


            // The effective template must be built before sendMailOutlook reads it. The result is
            // OK even when Outlook is missing or fails, since sendMailOutlook only shows a message
            // then.
            buildEffectiveTemplate();
            
			sendMailOutlook();

            this.DialogResult = DialogResult.OK;
            Hide();
        }

        /// <summary>
        /// Gets and sets the Domain that is assumed if no domain info is contained in the user data
        /// </summary>
        public string DefaultDomain
        {
            get { return m_defaultDomain; }
            set { m_defaultDomain = value; }
        }

        /// <summary>
        /// Gets and sets the base url for a reference to an ObjectID (will be used in conjunction with the doclinks pattern)
        /// </summary>
        public string DocUrlBase
        {
            get { return m_docUrlBase; }
            set { m_docUrlBase = value; }
        }

        /// <summary>
        /// Gets and sets the base url for a reference to a link to a folder
        /// </summary>
        public string DocUrlBaseFolder
        {
            get { return m_docUrlBaseFolder; }
            set { m_docUrlBaseFolder = value; }
        }

        /// <summary>
        /// Gets and sets the Html text of the mail
        /// </summary>
        public string HtmlText
        {
            get { return richEditControl1.HtmlText; }
            set { richEditControl1.HtmlText = value; }
        }

        /// <summary>
        /// Gets and sets the string array of Objectids that may be used for doclinks
        /// </summary>
        public string[] ObjectIDList
        {
            get { return m_objectIDList; }
            set { m_objectIDList = value; }
        }

        /// <summary>
        /// Write-only variant for callers that pass an object array; each element is turned into
        /// its string, so { 42, "7" } becomes { "42", "7" }. A null array or element throws.
        /// </summary>
        public object[] ObjectIDListObj
        {
            set {
                string[] result=new string[value.Length];
                for(int i=0;i<value.Length;i++)
                {
                    result[i]=value[i].ToString();
                }
                m_objectIDList = result;
            }
        }
        
        #endregion


        private void tmrFocus_Tick(object sender, EventArgs e)
        {
            // The timer starts enabled with a 50 ms interval and disables itself on the first
            // tick, so the menu is built and the recipient control focused once, shortly after the
            // form appears.
            tmrFocus.Enabled=false;
            refreshMailTemplates();
            usRecipients.Focus();
        }

        private void miSaveTemplate_ItemClick(object sender, ItemClickEventArgs e)
        {
            string suggestName=string.Empty;
            string templateName = string.Empty;
            
            // The suggested name is the current template's name, or a timestamped name when
            // nothing has been applied or saved yet.
            if (m_currentTemplate!=null)
                suggestName=m_currentTemplate.Name;
            else
                suggestName = "Mailtemplate erstellt am " + DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");

            templateName=Utils.PromptText("Name des Mailtemplates", "Name des Mailtemplates", suggestName);

            // An empty result from the prompt saves nothing.
            if (!string.IsNullOrEmpty(templateName))
            {
                MailTemplate newOrExisting=null;
                // Only the current template is compared, so a name matching some other stored
                // template still adds a new entry.
                if (m_currentTemplate != null && String.Compare(templateName, m_currentTemplate.Name,true)==0)
                {
                    newOrExisting=m_currentTemplate;                    
                }
                else
                {
                    newOrExisting=new MailTemplate();
                    m_userSettings.MailTemplates.Add(newOrExisting);
                }
                // The name is assigned even on overwrite, so a change of case made in the prompt
                // is kept.
                newOrExisting.Name = templateName;
                newOrExisting.HtmlText=richEditControl1.HtmlText;
                newOrExisting.Recipients=usRecipients.UserNameList;
                newOrExisting.Subject=(string)txtSubject.EditValue;	
                newOrExisting.AdditionalRecipients=(string)txtEmailRecipients.EditValue;	
                
                m_userSettings.LastMailTemplate=newOrExisting.Name;
                m_userSettings.Save();

                refreshMailTemplates();
            }
            
        }

        /// <summary>
        /// Computes the effective recipients: a selected group adds each unlocked non-group user
        /// whose GroupList holds the group's id, a selected user is added unless locked. Keying by
        /// ID removes duplicates, so a user picked directly and through a group appears once. Only
        /// direct members are found, because group entries of m_userInfos are skipped.
        /// </summary>
        private void usRecipients_UserChanged(object sender, EventArgs e)
        {
            Dictionary<int, ELOUserInfo> effectiveIds = new Dictionary<int, ELOUserInfo>();


            // No selection clears the grid, which buildEffectiveTemplate then treats as no
            // recipients.
            if (usRecipients.UserInfos==null)
            {
                gcRecipients.DataSource=null;
                return;
            }

            //get groups

            foreach(ELOUserInfo ui in usRecipients.UserInfos)
            {
                if (ui.IsGroup)
                {
                    foreach (ELOUserInfo u in m_userInfos)
                    {
                        if (u.IsGroup) continue;

                        foreach (int id in u.GroupList)
                        {
                            if (id == ui.ID)
                            {

                                // Locked members are left out, the same rule as for directly
                                // selected users.
                                if (u.IsLocked)
                                {
                                    continue;

                                }
                                else
                                {
                                    if (!effectiveIds.ContainsKey(u.ID)) effectiveIds.Add(u.ID, u);
                                }
                                
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (ui.IsLocked)
                    {
                        continue;
                    }
                    else
                    {
                        if (!effectiveIds.ContainsKey(ui.ID)) effectiveIds.Add(ui.ID, ui);
                    }
                }
            }

            // The order of this array is the user index i used in every HasAccess result below, so
            // the two must stay aligned.
            ELOUserInfo[] effectiveUsers = new ELOUserInfo[effectiveIds.Count];
            effectiveIds.Values.CopyTo(effectiveUsers, 0);

            //determine read access per user for each objectid

            ELOAccessResult[][] objectAccess = null;
            // One HasAccess call per object id; objectAccess[j][i] is the result for object j and
            // user i.
            if (m_objectIDList != null && m_objectIDList.Length > 0)
            {
                objectAccess = new ELOAccessResult[m_objectIDList.Length][];
                for(int i=0;i<objectAccess.Length;i++)
                {
                    objectAccess[i]=AppEngine.IXWrapperInterface.HasAccess(effectiveUsers, m_objectIDList[i]);
                }
            }

            DataTable dtErrors = new DataTable();
            dtErrors.Columns.Add("UserName", typeof (string));
            dtErrors.Columns.Add("TypeAsNumber", typeof(int));
            dtErrors.Columns.Add("ErrorCode", typeof (int));
            dtErrors.Columns.Add("Email", typeof(string));
            for (int i = 0; i < effectiveUsers.Length; i++)
            {
                ELOUserInfo u = effectiveUsers[i];
                DataRow r = dtErrors.NewRow();


                string emailLocal = u.Email;
                if (string.IsNullOrEmpty(emailLocal) && !string.IsNullOrEmpty(DefaultDomain))
                {
                    if (!string.IsNullOrEmpty(u.NTName)) emailLocal = u.NTName + "@" + DefaultDomain;
                    else emailLocal = u.UserName + "@" + DefaultDomain;
                }
                    

                r["UserName"] = u.UserName;
                r["TypeAsNumber"] = u.TypeAsNumber;
                r["Email"] = emailLocal;

                // Code 0 is OK, 1 means no read access to at least one object, a null result
                // counting as none, and 2 means no address, which overrides 1. The grid colours
                // rows with codes 0 and 1 and groups them by the derived error text.
                int errorCode=0;
                if (objectAccess != null)
                {
                    bool allAccess = true;
                    for (int j=0;j<objectAccess.Length;j++)
                    {
                        if (objectAccess[j][i]==null || !objectAccess[j][i].ReadAccess)
                        {
                            allAccess = false; break;
                        }
                    }
                    if (!allAccess)     errorCode=1;
                }
                if (string.IsNullOrEmpty(emailLocal))
                {
                    errorCode = 2;
                }
                r["ErrorCode"] = errorCode;

                dtErrors.Rows.Add(r);
            }

            // The view is grouped, so groups are expanded to show every row right away.
            gcRecipients.DataSource = dtErrors;
            gridView1.ExpandAllGroups();
        }

        /// <summary>
        /// Supplies the text of the unbound error column from ErrorCode; other codes leave the cell
        /// value unset.
        /// </summary>
        private void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            if (e.IsGetData)
            {
                if (e.Column.FieldName == "gcolErrorText")
                {
                    DataRowView r = (DataRowView)e.Row;
                    int errorCode=(int)r.Row["ErrorCode"];
                    if (errorCode==0) e.Value="OK";
                    else if (errorCode==1) e.Value="Kein Leserecht";
                    else if (errorCode==2) e.Value="Keine Mailadresse";
                }
            }
        }

        private void miBold_ItemClick(object sender, ItemClickEventArgs e)
        {
            setTextProp("Bold");
            
        }

        /// <summary>
        /// Recipients are the Email values of all rows except code 2, so users lacking read access
        /// still get the mail. Subject, extra addresses and the current template's name are copied
        /// unchanged.
        /// </summary>
        private void buildEffectiveTemplate()
        {
            MailTemplate mt = new MailTemplate();
            DataTable dtUsers = (DataTable) gcRecipients.DataSource;
            List<string> usernames=new List<string>();

            if (dtUsers != null)
            {
                foreach (DataRow row in dtUsers.Select("[ErrorCode] <> 2"))
                {
                    usernames.Add((string)row["Email"]);
                }
            }
            mt.Recipients=usernames.ToArray();
            mt.Subject=(string)txtSubject.EditValue;
            mt.Name = m_currentTemplate != null ? m_currentTemplate.Name : null;
            mt.AdditionalRecipients = (string)txtEmailRecipients.EditValue;

        	
            // Matches markers such as [PART:DocLinks] in any case. The match runs on the exported
            // HTML, so a marker only counts where its characters are contiguous there, and any
            // other part name is replaced by an empty string.
            Regex textPatternRgx = new Regex(@"\[PART:(\w+)\]", RegexOptions.Multiline|RegexOptions.IgnoreCase);
            string text=richEditControl1.HtmlText;
            text = textPatternRgx.Replace(text, new MatchEvaluator(delegate(Match m)
                                                              {
                                                                  string partName = m.Groups[1].Value;
                                                                  string partText=string.Empty;
                                                                  switch (partName.ToLower())
                                                                  {
                                                                      case ("doclinks"):
                                                                          partText=getDocLinksHtml(false);
                                                                          break;
                                                                      case ("doclinkskeys"):
                                                                          partText = getDocLinksHtml(true);
                                                                          break;                                                                  
                                                                  }
                                                                  return partText;
                                                              }));

            mt.HtmlText=text;

            m_effectiveTemplate = mt;  
        }

        /// <summary>
        /// Builds one link per object id: the node is read, folders and other types below
        /// LBT_DOCUMENT use DocUrlBaseFolder when it is set, and the id is appended to the base.
        /// With base "B/{arcname}/", archive "A" and id "42" the link is "B/A/42". URL, short name
        /// and mask name are HTML-encoded.
        /// </summary>
        private string getDocLinksHtml(bool withKeys)
        {
            StringBuilder sb=new StringBuilder();
            if (m_objectIDList!=null)
            {
            	string arcName = AppEngine.IXWrapperInterface.GetArcName();

                foreach(string oid in m_objectIDList)
            	{
					ELORepositoryNode node = AppEngine.IXWrapperInterface.ReadNode(oid);
    				string title=node.ShortName;
    				string urlBase=DocUrlBase;
					if (node.Type<EloixClient.IndexServer.SordC.LBT_DOCUMENT && !string.IsNullOrEmpty(DocUrlBaseFolder)) urlBase=DocUrlBaseFolder;
					string url=urlBase + oid;
                    // The "{arcname}" placeholder is substituted in any case.
                    if (url.ToLower().Contains("{arcname}")) url=System.Text.RegularExpressions.Regex.Replace(url,@"\{arcname\}",m => arcName,System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    				sb.AppendFormat("<a href=\"{0}\" target=\"_blank\">{1} ({2})</a>",WebUtility.HtmlEncode(url), WebUtility.HtmlEncode(title),WebUtility.HtmlEncode(node.MaskName));
    				// For each key with values, the mask line with the same Index gives the
    				// caption, producing "<br/>Caption: v1, v2"; keys without a matching line are
    				// skipped. An extra break follows when any key was shown, and every entry ends
    				// with a break.
    				if (withKeys && node.Keys.Count>0)
    				{
						ELODocMask mask = AppEngine.IXWrapperInterface.MaskCache[node.MaskName];
    					int numShown=0;
    					foreach(ELOObjectKey k in node.Keys)
    					{
							if (k.Values==null || k.Values.Length==0) continue;
    						foreach(ELODocMaskLine l in mask.Lines)
    						{
								if (l.Index==k.Index)
    							{
									sb.AppendFormat("<br/>{0}: {1}",WebUtility.HtmlEncode(l.Caption), WebUtility.HtmlEncode(string.Join(", ",k.Values)));
    								numShown++;																								
									break;
    							}
    						}
						}
    					if (numShown>0)
							sb.AppendFormat("<br/>");
					}
    				sb.AppendFormat("<br/>");
				}
			}
			return sb.ToString();
        }

        /// <summary>
        /// Toggles one character property on the selection. A null value means mixed formatting and
        /// counts as not set, so a partly bold selection becomes fully bold. An unknown name
        /// changes nothing, but EndUpdateCharacters must still close the update opened by
        /// BeginUpdateCharacters.
        /// </summary>
        private void setTextProp(string propName)
        {
            Document doc = richEditControl1.Document;

            DocumentRange range = doc.Selection;
            CharacterProperties cp = doc.BeginUpdateCharacters(range);


            switch (propName)
            {
                case ("Bold"):
                    if (cp.Bold != null && cp.Bold == true)
                        cp.Bold = false;
                    else
                        cp.Bold = true;
                    break;
                case ("Italic"):
                    if (cp.Italic != null && cp.Italic == true)
                        cp.Italic = false;
                    else
                        cp.Italic = true;
                    break;
                case ("Underline"):
                    if (cp.Underline != null && cp.Underline != UnderlineType.None)
                        cp.Underline = UnderlineType.None;
                    else
                        cp.Underline = UnderlineType.Single;
                    break;
                   
            }

            doc.EndUpdateCharacters(cp);
        }

        private void miItalic_ItemClick(object sender, ItemClickEventArgs e)
        {
            setTextProp("Italic");
        }

        private void miUnderline_ItemClick(object sender, ItemClickEventArgs e)
        {
            setTextProp("Underline");
        }

        /// <summary>
        /// Inserts at the end of the selection without replacing it; a non-empty selection gets a
        /// leading space so the marker is not glued to the selected word.
        /// </summary>
        private void insertIntoRichtext(string text)
        {
            Document doc = richEditControl1.Document;

            DocumentRange range = doc.Selection;
            string separator = "";
            if (range.Start != range.End) separator = " ";
            doc.InsertText(range.End, separator + text);
        }

        private void miTextPatternDocLinks_ItemClick(object sender, ItemClickEventArgs e)
        {
            insertIntoRichtext("[PART:DocLinks]");
        }


        private void tsMain_TabIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Switching to the preview tab rebuilds the effective template and shows its HTML, so the
        /// preview shows expanded links and not raw markers.
        /// </summary>
        private void tsMain_SelectedPageChanging(object sender, TabPageChangingEventArgs e)
        {
            if (e.Page.Equals(tpPreview))
            {
                buildEffectiveTemplate();
                webBrowser1.Navigate("about:blank");

                webBrowser1.DocumentText = m_effectiveTemplate.HtmlText;    
            }
            
        }

		/// <summary>
		/// Drives Outlook by late-bound COM through its ProgID, so no Outlook assembly is
		/// referenced. It sets subject, recipients, HTML format and body on a new mail item and
		/// then calls Display, so the mail is only opened for the user, not sent. Any error is
		/// caught and shown as a message.
		/// </summary>
		private void sendMailOutlook()
		{
			try
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
			
				Type t=Type.GetTypeFromProgID("Outlook.Application");
				if (t==null) 
				{
					MessageBox.Show("Outlook ist nicht installiert.\r\nEs kann keine neue Email erzeugt werden.", 
                                                    "PROBLEM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
					
				Type mailItemType=null;
				object instance = Activator.CreateInstance(t);
				object mailItem = t.InvokeMember("CreateItem",flags | BindingFlags.InvokeMethod, null,instance,new object[]{OLR_OLDEFAULTITEM.olMailItem});
				mailItemType = mailItem.GetType();
			
				mailItemType.InvokeMember("Subject",BindingFlags.SetProperty | flags,null,mailItem,new object[]{m_effectiveTemplate.Subject});
				List<string> recList=new List<string>();
                foreach (string[] recs in new string[][] { m_effectiveTemplate.Recipients, m_effectiveTemplate.AdditionalRecipients == null ? null : m_effectiveTemplate.AdditionalRecipients.Split(new char[] { ';' }) })
                {
                    if (recs == null) continue;
                    foreach (string  r in recs)
                    {
                        if (!recList.Contains(r.Trim().ToLower()))
                            recList.Add(r.Trim().ToLower());
                    }
                }
                mailItemType.InvokeMember("To", BindingFlags.SetProperty | flags, null, mailItem, new object[] { string.Join(";", recList.ToArray()) });
				// BodyFormat is set to HTML before HTMLBody is assigned.
				mailItemType.InvokeMember("BodyFormat",BindingFlags.SetProperty | flags,null,mailItem,new object[]{OLBodyFormat.olFormatHTML});
                mailItemType.InvokeMember("HTMLBody", BindingFlags.SetProperty | flags, null, mailItem, new object[] { m_effectiveTemplate.HtmlText });
				mailItemType.InvokeMember("Display",BindingFlags.InvokeMethod | flags,null,mailItem,new object[0]);
			}
			catch(Exception exc)
			{
				MessageBox.Show("Fehler beim Erstellen der Outlook-Nachricht:\r\n"+exc.Message,"FEHLER",MessageBoxButtons.OK,MessageBoxIcon.Error );
			}
		}

        private void miPatternDocLinksWithKeywording_ItemClick(object sender, ItemClickEventArgs e)
        {
            insertIntoRichtext("[PART:DocLinksKeys]");
        }
    }
}
