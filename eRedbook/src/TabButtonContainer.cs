using System;


namespace eRedbook
{
    /***************
     * This file defines the delegates used by the
     *  TabButton and TabButtonColumns class. Done this way in order for the 
     *  TabButton column to define and receive event indices
     *  fired from each tab button
     *  
     ****************/
    public delegate void TabButtonDelegates(object sender, EventArgs e);
    /// <summary>
    /// Receives the index of the selected unit of measure, not the sender or EventArgs.
    /// </summary>
    public delegate void uOMCallBackDelegate(int index);
}
