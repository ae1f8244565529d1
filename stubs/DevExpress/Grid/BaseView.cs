// Stand-in for the DevExpress UI suite: the view base class and view event arguments (DevExpress.XtraGrid.Views.Base).
using System;
using System.ComponentModel;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>
    /// This view can be created and set as MainView here, but GridControl then shows no rows. In
    /// DevExpress this class is abstract, so only derived views such as GridView exist.
    /// </summary>
    public class BaseView : Component, ISupportInitialize
    {
        private int m_initCount;

        public string Name { get; set; }
        public GridControl GridControl { get; set; }

        protected bool IsInitializing
        {
            get { return m_initCount > 0 || (GridControl != null && GridControl.IsInitializing); }
        }

        public void BeginInit()
        {
            m_initCount++;
        }

        public void EndInit()
        {
            if (m_initCount > 0 && --m_initCount == 0)
                OnEndInit();
        }

        protected virtual void OnEndInit()
        {
        }
    }

    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, object row, object value, bool isGetData)
        {
            Column = column;
            Row = row;
            Value = value;
            IsGetData = isGetData;
        }

        public GridColumn Column { get; private set; }
        public object Row { get; private set; }
        public bool IsGetData { get; private set; }
        public object Value { get; set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }

        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }
}
