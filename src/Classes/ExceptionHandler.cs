/*
 * Routes status messages and exceptions to a log4net logger and, for the two error kinds, to a
 * modal message box. String calls choose the log level from the message type. Exception calls
 * first check for out-of-memory and not-implemented exceptions, which get fixed resource texts and
 * their own types. Any other exception passes its message and full text on. Silent types are only
 * logged.
 */
using log4net;
using System.Windows.Forms;
using PEX2.Resources;

namespace PEX2.Classes {
  class ExceptionHandler {
    private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    public static void handleThis(string message, statusMessageType messageType) {
      handleThis(message, string.Empty, messageType);
    }

    public static void handleThis(string message, string moreInformation, statusMessageType messageType) {
      string longMessage;
      // Without detail text the box body repeats the message.
      if (string.IsNullOrEmpty(moreInformation)) {
        longMessage = message;
        moreInformation = message;
      } else {
        longMessage = message + System.Environment.NewLine + moreInformation;
      }
      switch ( messageType ) {
        case statusMessageType.Success:
        case statusMessageType.Info:
          log.Info(longMessage);
          break;
        case statusMessageType.Warning:
        case statusMessageType.SilentWarning:
          log.Warn(longMessage);
          break;
        case statusMessageType.Error:
        case statusMessageType.ProgramError:
        case statusMessageType.SilentError:
          log.Error(longMessage);
          break;
      }
      // Shortening affects only the box caption, since the log already got the full text; a
      // 100-character message becomes its first 80 characters plus "...".
      if (message.Length > 80) {
        message = message.Substring(0, 80) + "...";
      }
      message = message.Replace(System.Environment.NewLine, " ");
      switch ( messageType ) {
        case statusMessageType.Error:
          MessageBox.Show(moreInformation, message, MessageBoxButtons.OK, MessageBoxIcon.Warning);
          break;
        case statusMessageType.ProgramError:
          MessageBox.Show(moreInformation, message, MessageBoxButtons.OK, MessageBoxIcon.Stop);
          break;
      }
    }

    public static void handleThis(System.Exception e) {
      // Exceptions passed without a type are logged as errors but show no box.
      handleThis(e, statusMessageType.SilentError);
    }

    public static void handleThis(System.Exception e, statusMessageType messageType) {
      if (!handleKnownExceptionType(e, messageType)) {
        handleThis(e.Message, e.ToString(), messageType);
      }
    }

    /// <summary>
    /// Returns true when substitute texts were used; the caller's messageType is ignored in that
    /// case.
    /// </summary>
    private static bool handleKnownExceptionType(System.Exception e, statusMessageType messageType) {
      if (e is System.OutOfMemoryException) {
        handleThis(Exceptions.OutOfMemory, Exceptions.OutOfMemoryMore, statusMessageType.ProgramError);
        return true;
      }
      if (e is System.NotImplementedException) {
        handleThis(Exceptions.NotImplemented, Exceptions.NotImplementedMore, statusMessageType.Error);
        return true;
      }
      return false;
    }
  }
}
