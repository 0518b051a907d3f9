/*
 * Folder is an org-unit node that can hold containers, dynamic containers or other folders, and it
 * saves itself to the repository through stored-procedure wrappers.
 * InternalExecuteRepositoryOperation chooses delete, insert or update from the operation and from
 * whether RepositoryID is -1. Each successful call reads and then advances the Environment's
 * DatabaseVersion. A SqlException is caught and reported through FireSaveError as a false result.
 * On insert, the folder's items are saved right after the folder receives its new ID.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Linq;
using PeltaVik.Diagnostics;
using System.Data.SqlClient;
using PeltaVik.Containers.Repository;
using System.Runtime.Serialization;

namespace PeltaVik.Containers
{
  [Editor(typeof(PeltaVik.Design.ObjectBaseEditor), typeof(System.Drawing.Design.UITypeEditor))]
  [Serializable]
  [TypeConverter(typeof(PeltaVik.ComponentModel.ObjectBaseConverter))]
  [Description("Folder")]
  [XmlSerializerAssembly("PeltaVik.Containers.XmlSerializers")]
  public class Folder : OrgUnitBase
  {
    /// <summary>
    /// GetValidChildTypes returns this same static array on every call.
    /// </summary>
    private static readonly Type[] ValidChildTypes = { typeof(Container), typeof(DynamicContainer), typeof(Folder) };

    /// <summary>
    /// Construct an instance of the Folder class.
    /// </summary>
    public Folder()
      : base()
    {
      ;// Default constructor required for this class.
    }

    /// <summary>
    /// Construct an instance of the Folder class using the serialization context.
    /// </summary>
    protected Folder(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
      ;
    }

    /// <summary>
    /// Identify the default name for a collection containing instances of this class.
    /// </summary>
    public override string GetNameFormat()
    {
      // With 3 placed in {0}, this format yields "New Folder 3".
      return "New Folder {0}";
    }

    /// <summary>
    /// Identify the collections object that may be contained by objects of this class.
    /// </summary>
    /// <returns>An array of Type, each identifying a valid child collection type.</returns>
    public override Type[] GetValidChildTypes()
    {
      return ValidChildTypes;
    }

    /// <summary>
    /// Create an Folder for this OrgUnitBase class.
    /// </summary>
    protected override ObjectBase CreateInstance()
    {
      return new Folder();
    }

    /// <summary>
    /// Implements ObjectBase.
    /// </summary>
    protected override bool InternalExecuteRepositoryOperation(SqlConnection conn, RepositoryOperation operation)
    {
      // The environment is read once, so every branch uses the same instance for its null check
      // and its version update.
      Environment environment = this.Environment;
      // EndRepoCredentialsUpdate sits in the finally block, so it runs on every exit, including
      // the early false returns.
      BeginRepoCredentialsUpdate();
      try
      {
        if (RepositoryOperation.Delete == operation)
        {
          if (null == environment)
          {
            FireSaveError(String.Format("Unable to delete the '{0}' folder: There is no associated Environment", this.Name));
            return false;
          }
          // A RepositoryID of -1 marks a folder that was never stored, so there is no row to
          // delete.
          if (-1 != this.RepositoryID)
          {
            try
            {
              uspDeleteFolder op = new uspDeleteFolder(conn);
              op.folderID = this.RepositoryID;
              // The current version is passed in, and op.version is read back after Execute.
              op.version = environment.DatabaseVersion;

              op.Execute();

              // The version is copied to the environment only when the return value is 1. Any
              // other value leaves the version unchanged, but the method still returns true.
              if (1 == op.ReturnValue)// Everything worked as expected
                environment.DatabaseVersion = (long)op.version;
            }
            catch (SqlException e)
            {
              FireSaveError(String.Format("Unable to delete the '{0}' folder: {1}", this.Name, Lawg.GetExceptionMessages(e)));
              return false;
            }
          }
          else
          {
            FireSaveError(String.Format("Unable to delete the '{0}' folder: Missing repository ID", this.Name));
            return false;
          }
        }
        else
        {
          // This is either an insert or an update
          if (-1 == this.RepositoryID)
          {
            if (null == environment)
            {
              FireSaveError(String.Format("Unable to insert the '{0}' folder: There is no associated Environment", this.Name));
              return false;
            }
            try
            {
              // The parent ID stays -1 when the parent is not a Folder or is the Environment
              // itself, which the is-check shows can be a Folder. Such a folder is stored as
              // top-level.
              int itsParentID = -1;
              Folder itsFolderParent = this.Parent as Folder;
              if (null != itsFolderParent && !(itsFolderParent is Environment))
              itsParentID = itsFolderParent.RepositoryID;

              var op = new uspInsertFolder(conn) { description = Description, environmentID = environment.RepositoryID, name = Name, parentFolderID = itsParentID, version = environment.DatabaseVersion };
              op.Execute();

              if (1 == op.ReturnValue)// Everything worked as expected
              {
                // The ID is set before the children are saved, because a child Folder reads its
                // parent's RepositoryID as its own parentFolderID.
                RepositoryID = (int)op.folderID;
                environment.DatabaseVersion = (long)op.version;

                // Any stops at the first child that returns false, so the remaining children are
                // not saved and the method returns false.
                if (Items.Cast<ObjectBase>().Any(o => !o.ExecuteRepositoryOperation(conn, RepositoryOperation.InsertUpdate, false)))
                  return false;
              }
            }
            catch (SqlException e)
            {
              FireSaveError(String.Format("Unable to insert the '{0}' folder: {1}", this.Name, Lawg.GetExceptionMessages(e)));
              return false;
            }
          }
          else
          {
            if (null == environment)
            {
              FireSaveError(String.Format("Unable to update the '{0}' folder: There is no associated Environment", this.Name));
              return false;
            }
            try
            {
              // An update sends only the name and description, so it does not move the folder to
              // another parent.
              uspUpdateFolder op = new uspUpdateFolder(conn);
              op.description = Description;
              op.folderID = this.RepositoryID;
              op.name = Name;
              op.version = environment.DatabaseVersion;

              op.Execute();

              if (1 == op.ReturnValue)// Everything worked as expected
                environment.DatabaseVersion = (long)op.version;
            }
            catch (SqlException e)
            {
              FireSaveError(String.Format("Unable to update the '{0}' folder: {1}", this.Name, Lawg.GetExceptionMessages(e)));
              return false;
            }
          }
        }
      }
      finally
      {
        EndRepoCredentialsUpdate();
      }

      // Execution reaches this point only if no branch reported an error, including the cases
      // where the return value was not 1.
      return true;
    }
  }
}
