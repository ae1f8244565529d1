/*
 * Shows manual-trigger flows as a scrolling list of wide tiles and routes tile clicks. On first
 * visibility ForceInit loads the tile-enabled flows, their icons and translations through the ELO
 * index server wrapper. AppendFlowTiles then builds one tile per flow, storing the flow object in
 * the tile's Tag. A click raises FlowsTriggerClicked when a handler is attached, otherwise it
 * opens a modal web view for that flow.
 */
using DevExpress.XtraEditors;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS;
using Sysworx.Runtime.Wrappers.ELOIndexServerBS.Objects;
using Sysworx.Runtime.Wrappers.ECM.Flows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Sysworx.Forms;
using DevExpress.Utils.Svg;

    using ECMCommander.Interfaces;
using DevExpress.Utils;

namespace ECMCommander.UI
{
  public partial class RenderTileControl : XtraUserControl {
    public event FlowsTriggerEventHandler FlowsTriggerClicked; // Event.... ;-)
    private DevExpress.XtraEditors.TileControl m_tileControl = null;
    /// <summary>
    /// Set on the first load so later visibility changes don't load and add the tiles again;
    /// ForceInit(true) bypasses it.
    /// </summary>
    private Boolean m_initted = false;  

    public RenderTileControl() {
      InitializeComponent();
      
      m_tileControl = new TileControl();
      m_tileControl.Dock = DockStyle.Fill;
      m_tileControl.ItemClick += M_tileControl_ItemClick;
      m_tileControl.LayoutMode = TileControlLayoutMode.List;
      m_tileControl.ScrollMode = TileControlScrollMode.Touch;
      
      this.Controls.Add(m_tileControl);
    }
    private void M_tileControl_ItemClick(object sender, TileItemEventArgs e) {
      var ti = e.Item;

      // Only tiles whose Tag holds a flow trigger are handled; any other tile shows an alert.
      if (ti.Tag is FlowsTriggerClass) {
        var myFtc = (FlowsTriggerClass)ti.Tag;
        if (FlowsTriggerClicked != null) {
          // An attached handler takes over completely; the web view dialog opens only when no
          // handler is subscribed.
          FlowsTriggerClicked(ti, myFtc);
        } else {
          using (var wv = WebView.Gen2.Gen2WebView.GetWindow(null, myFtc.Id, ti.Text)) {
            wv.ShowDialog();
          }
        }

      } else {
        DialogTools.ShowAlertBox("Unhandled tile type --> " + ti.ToString(), null, false);
      }
    }
    /// <summary>
    /// Tiles go into the first existing group, or into a new "Flows" group when there is none.
    /// Nothing is removed first, so a second call adds its tiles after the existing ones.
    /// </summary>
    public void AppendFlowTiles(IList<FlowsTriggerClass> ftcList, Dictionary<string, string> translations = null, Dictionary<string, byte[]> icons = null) {
      // add a group....
      var tileGroup = m_tileControl.Groups.Count > 0 ? m_tileControl.Groups[0] : null;
      if (tileGroup == null) {
        tileGroup = new TileGroup() { Text = "Flows", Visible = true };
        m_tileControl.Groups.Add(tileGroup);
      }
      foreach (var ftc in ftcList) {
        var i = new TileItem();
        // A label with no entry in translations is shown as is.
        var myLabel = ftc.ActionDefinition.Label;
        if (translations != null) {
          if (translations.ContainsKey(myLabel)) {
            myLabel = translations[myLabel];
          }
        }
        if (icons != null) {
          if (icons.ContainsKey(ftc.GetIconId())) {
            var svgData = icons[ftc.GetIconId()];
            // Icon bytes are read as SVG; a flow whose icon id has no entry gets a tile without an
            // image.
            using (var ms = new System.IO.MemoryStream(svgData)) {
              i.ImageOptions.SvgImage = SvgImage.FromStream(ms);
              i.ImageOptions.SvgImageSize = new Size(32, 32);
              i.ImageAlignment = TileItemContentAlignment.MiddleLeft;
            }
          }
        }
        i.Text = myLabel;
        i.ItemSize = TileItemSize.Wide;
        i.AllowHtmlText = DefaultBoolean.True;
        i.Tag = ftc;
        i.TextAlignment = TileItemContentAlignment.TopLeft;
        tileGroup.Items.Add(i);
      }     
    }
    protected override void OnVisibleChanged(EventArgs e) {
      base.OnVisibleChanged(e);
      if (this.Visible) {
        ForceInit();
      }
    }
    protected void ForceInit(bool refresh = false) {
      if (!m_initted | refresh) {
        m_initted = true;
        var li = new List<FlowsTriggerClass>();
        var ic = new Dictionary<string, byte[]>();
        var ts = new Dictionary<string, string>();
        // load data ->
        if (AppEngine.IXWrapperInterface is ELOIXWrapper) {
          // is instanceof (ELOIXWrapper)!
          var myWrapper = (ELOIXWrapper)AppEngine.IXWrapperInterface;
          // Exceptions are swallowed, keeping whatever was loaded before the failure: if
          // GetFlowsIcons throws, li is filled but ic and ts stay empty, so tiles appear with raw
          // labels and no icons.
          try {
            // we get the flows!....
            li = myWrapper.GetManualTriggerFlows().Where(i => i.IsTile()).ToList();
            var packages = myWrapper.GetPackageNames();
            var translationKeys = new List<string> { };
            var iconIds = new List<string> { };
            foreach (var ftc in li) {
              ftc.GetTranslationKeys(translationKeys);
              iconIds.Add(ftc.GetIconId());
            }

            // get icons
            ic = myWrapper.GetFlowsIcons(iconIds.ToArray());

            // get translations....
            ts = myWrapper.GetTranslations(null);
          } catch (Exception) {
          }
        }
        // With no flows nothing is added, yet m_initted stays true, so showing the control again
        // does not retry.
        if (li.Count > 0) {
          AppendFlowTiles(li, ts, ic);
        }
      }
    }
  }
}
