/*
 * Pairs a data source, fixed at construction, with a settable display style and optional
 * serialized grid layout bytes.
 */
using System;

namespace PeltaVik.Combine {
  public class ResultDataLayout {
    public byte[] GridLayout;

    public Object DataSource {
      get;
      private set;
    }

    public ResultDataDisplayStyle DisplayStyle {
      get;
      set;
    }

    public ResultDataLayout(Object dataSource) {
      DataSource = dataSource;
    }
  }
}
