/*
 * Holds one server message, either an error or an informational one, as a serializable record. It
 * is filled from a SqlError with a line offset, copied from another instance, or built from plain
 * text. ToString turns it into the "Server: Msg …" block when both Number and Class are nonzero,
 * and otherwise returns just the text. Each property has a Reset method that restores its default
 * and a ShouldSerialize method that XmlSerializer consults, so default values are left out of the
 * XML. Reset and ShouldSerialize without a suffix apply all of them at once.
 */
using System;
using System.Data.SqlClient;
using System.Xml.Serialization;


namespace PeltaVik.Data {
	[Serializable]
	[XmlSerializerAssemblyAttribute( "PeltaVik.XmlSerializers" )]
	public class DataMessageEx {
		int actualLineNumber;
		byte _class;
		bool isError;
		int lineNumber;
		int number;
		bool prependNewLine;
		byte state;
		/// <summary>
		/// Captured when the object is created, so each message records its own creation time
		/// unless a copy or deserialization overwrites it.
		/// </summary>
		DateTime dateTime = DateTime.Now;

		public byte Class {
			get {
				return _class;
			}
			set {
				_class = value;
			}
		}

		public DateTime DateTime {
			get {
				return dateTime;
			}
			set {
				dateTime = value;
			}
		}

		public bool IsError {
			get {
				return isError;
			}
			set {
				isError = value;
			}
		}

		public int LineNumber {
			get {
				return lineNumber;
			}
			set {
				lineNumber = value;
			}
		}

		public string Message {
			get {
				return message;
			}
			set {
				message = value;
			}
		}

		public int Number {
			get {
				return number;
			}
			set {
				number = value;
			}
		}

		public bool PrependNewLine {
			get {
				return prependNewLine;
			}
			set {
				prependNewLine = value;
			}
		}

		public string Procedure {
			get {
				return procedure;
			}
			set {
				procedure = value;
			}
		}

		public string Server {
			get {
				return server;
			}
			set {
				server = value;
			}
		}

		public string Source {
			get {
				return source;
			}
			set {
				source = value;
			}
		}

		public byte State {
			get {
				return state;
			}
			set {
				state = value;
			}
		}

		public int ActualLineNumber {
			get {
				return actualLineNumber;
			}
			set {
				actualLineNumber = value;
			}
		}

		public DataMessageEx() {
		}

		/// <summary>
		/// startLine shifts the server-reported line into the caller's numbering: LineNumber 3 with
		/// startLine 40 gives ActualLineNumber 43. A null error leaves every field at its default.
		/// </summary>
		public DataMessageEx( SqlError sqlError, int startLine ) {
			if (sqlError != null) {
				ActualLineNumber= sqlError.LineNumber + startLine;
				Class= sqlError.Class;
				// Severity above 10 counts as an error and 10 or below as informational, so Class
				// 16 sets IsError and Class 10 does not.
				IsError= sqlError.Class > 10;
				LineNumber= sqlError.LineNumber;
				Message= sqlError.Message;
				Number= sqlError.Number;
				Procedure= sqlError.Procedure;
				Server= sqlError.Server;
				Source= sqlError.Source;
				State= sqlError.State;
			}
		}

		/// <summary>
		/// Copies every field except PrependNewLine, which keeps its default of false. A null
		/// source gives a default instance.
		/// </summary>
		public DataMessageEx( DataMessageEx message ) {
			if (message != null) {
				ActualLineNumber= message.ActualLineNumber;
				Class= message.Class;
				IsError= message.IsError;
				DateTime= message.DateTime;
				LineNumber= message.LineNumber;
				Message= message.Message;
				Number= message.Number;
				Procedure= message.Procedure;
				Server= message.Server;
				Source= message.Source;
				State= message.State;
			}
		}

		/// <summary>
		/// Plain-text messages are marked to start on a new line in ToString. A null string leaves
		/// Message empty and PrependNewLine false.
		/// </summary>
		public DataMessageEx( String message ) {
			if (message != null ) {
				Message= message;
				prependNewLine= true;
			}
		}

		public override string ToString() {
			String result= String.Empty;

			if (prependNewLine) {
				result += "\r\n";
			}

			// Both must be nonzero to use the server format. Messages built from a string have
			// Number 0, so they take the else branch and return only their text.
			if (Number != 0 && Class != 0) {
				String superProcedureName= Procedure;

				// An empty procedure name contributes nothing, so the header reads "State 1, Line
				// …" with no Procedure part.
				if (!String.IsNullOrEmpty( superProcedureName )) {
					superProcedureName= ", Procedure " + superProcedureName;
				}

				result += String.Format( @"Server: Msg {0}, Level {1}, State {2}{3}, Line {4} ({5})" + "\r\n" + @"{6}", Number, Class, State, superProcedureName, ActualLineNumber, LineNumber, Message );
			}
			else {
				result += Message;
			}

			return result;
		}

		#region Default Values
		/// <summary>
		/// Strings start empty rather than null, so a fresh instance reports false from every
		/// string ShouldSerialize method.
		/// </summary>
		String message= String.Empty;
		String procedure= String.Empty;
		String server= String.Empty;
		String source= String.Empty;
		#endregion

		public virtual void Reset() {
			ResetActualLineNumber();
			ResetClass();
			ResetDateTime();
			ResetIsError();
			ResetLineNumber();
			ResetMessage();
			ResetNumber();
			ResetPrependNewLine();
			ResetProcedure();
			ResetServer();
			ResetSource();
			ResetState();
		}

		/// <summary>
		/// Returns true as soon as any single property differs from its default. Because
		/// ShouldSerializeDateTime always returns true, this method always returns true.
		/// </summary>
		public virtual bool ShouldSerialize() {
			return ShouldSerializeActualLineNumber() 
				|| ShouldSerializeClass() 
				|| ShouldSerializeDateTime() 
				|| ShouldSerializeIsError() 
				|| ShouldSerializeLineNumber()
				|| ShouldSerializeMessage()
				|| ShouldSerializeNumber()
				|| ShouldSerializePrependNewLine()
				|| ShouldSerializeProcedure()
				|| ShouldSerializeServer()
				|| ShouldSerializeSource()
				|| ShouldSerializeState();
		}

		public void ResetActualLineNumber() {
			ActualLineNumber= 0;
		}

		public void ResetClass() {
			Class= 0;
		}

		public void ResetDateTime() {
			// Resets to the current time rather than a fixed value, so two resets give different
			// results.
			DateTime= System.DateTime.Now;
		}

		public void ResetIsError() {
			IsError= false;
		}

		public void ResetLineNumber() {
			LineNumber= 0;
		}

		public void ResetMessage() {
			Message= String.Empty;
		}

		public void ResetNumber() {
			Number= 0;
		}

		public void ResetPrependNewLine() {
			PrependNewLine= false;
		}

		public void ResetProcedure() {
			Procedure= String.Empty;
		}

		public void ResetServer() {
			Server= String.Empty;
		}

		public void ResetSource() {
			Source= String.Empty;
		}

		public void ResetState() {
			State= 0;
		}

		public bool ShouldSerializeActualLineNumber() {
			return ActualLineNumber != 0;
		}

		public bool ShouldSerializeClass() {
			return Class != 0;
		}

		/// <summary>
		/// DateTime has no default to compare against, so it is always written.
		/// </summary>
		public bool ShouldSerializeDateTime() {
			return true;
		}

		public bool ShouldSerializeIsError() {
			return IsError;
		}

		public bool ShouldSerializeLineNumber() {
			return LineNumber != 0;
		}

		public bool ShouldSerializeMessage() {
			return !String.IsNullOrEmpty( Message );
		}

		public bool ShouldSerializeNumber() {
			return Number != 0;
		}

		public bool ShouldSerializePrependNewLine() {
			return PrependNewLine;
		}

		public bool ShouldSerializeProcedure(){
			return !String.IsNullOrEmpty( Procedure );
		}

		public bool ShouldSerializeServer() {
			return !String.IsNullOrEmpty( Server );
		}

		public bool ShouldSerializeSource() {
			return !String.IsNullOrEmpty( Source );
		}

		public bool ShouldSerializeState() {
			return State != 0;
		}
	}
}
