/*
 * Immutable pair of status text and icon state, set only through the constructor.
 */
using System;

namespace PeltaVik.Combine {
  public sealed class SccInfoPanelData {
    public String IconState {
      get;
      private set;
    }
    public String Status {
      get;
      private set;
    }
    
    public SccInfoPanelData(String status, String iconState) {
      Status = status;
      IconState = iconState;
    }

    /// <summary>
    /// True only when both strings are null or empty; either one holding text makes it non-empty.
    /// </summary>
    public bool IsEmpty() {
      return String.IsNullOrEmpty(IconState) && String.IsNullOrEmpty(Status);
    }
  }
}
