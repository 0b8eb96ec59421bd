/*
 * Wraps a log4net ILog so that every logging call also records, for each level, that a message was
 * requested; callers can then ask whether anything was logged. The wrapped log is fixed at
 * construction. It is passed in, looked up by type or by name, or fetched after configuring
 * log4net from an XML file; otherwise it falls back to a NullLogAppender instance. Each Debug,
 * Info, Warn, Error and Fatal overload sets its level flag, then forwards the same arguments
 * unchanged to the wrapped log. The flags persist across calls until ResetHasMessageFlags clears
 * them, so a typical use is: reset, run some work, then read HasMessage or one level flag. Static
 * helpers walk the appenders attached to the root logger of the default repository.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.IO;

using log4net;
using log4net.Core;
using log4net.Config;
using log4net.Repository;
using log4net.Repository.Hierarchy;
using log4net.Appender;

namespace Talnelia.Util.Logging
{
    /// <summary>
    /// Implements both ILog and ILoggerWrapper, so it can stand wherever log4net expects a log
    /// while keeping its own per-level flags; those flags are plain properties with no locking.
    /// </summary>
    internal sealed class Logger : ILog, ILoggerWrapper
    {
        /// <summary>
        /// 設定logger
        /// </summary>
        public ILog Log { get; } = new NullLogAppender();

        /// <summary>
        /// Leaves Log at the NullLogAppender from its initializer, so every call still sets its
        /// flag but is forwarded to that instance.
        /// </summary>
        public Logger( ) { }

        /// <summary>
        /// 直接指定logger
        /// </summary>
        /// <param name="log"></param>
        public Logger( ILog log )
        {
            // A null argument is replaced rather than stored, so Log is never null after this
            // constructor.
            Log = log ?? new NullLogAppender();
        }

        /// <summary>
        /// 根據型別查找相應的logger設定
        /// </summary>
        /// <param name="type"></param>
        public Logger( Type type )
        {            
            // A type that is itself a log (implements ILog) gets no logger: the constructor returns
            // early and Log stays as the NullLogAppender from its initializer, without any error.
            if ( type.IsOfInterface<ILog>() ) return;
            // Looks the logger up by type in log4net's default repository, so what it writes
            // depends on whatever configuration is active at that point.
            Log = LogManager.GetLogger( type );
        }

        /// <summary>
        /// 我實作的變種方法：  用來創立自己 的logger
        /// 根據 config檔 命名空間.型別名稱 查找logger設定
        /// </summary>
        /// <param name="configFile"></param>
        /// <param name="type"></param>
        public Logger( string configFile , Type type , Dictionary<string,string> properties ) : this( configFile , type.Typename() , properties ) { }

        /// <summary>
        /// Throws FileNotFoundException, naming only the file and not its full path, before any
        /// global state is touched. Properties are written into log4net's process-wide
        /// GlobalContext before the file is applied, so the configuration can read them while it
        /// loads. A null dictionary sets nothing, and a key that is already present is overwritten
        /// for every logger in the process. XmlConfigurator.Configure then reconfigures the default
        /// repository, and the logger is fetched by name, so typeName must match a logger entry in
        /// that file to pick up its settings.
        /// </summary>
        public Logger( string configFile , string typeName , Dictionary<string, string> properties )
        {
            // 取log4net.config的檔案物件
            var file = new FileInfo( configFile );

            // 驗證檔案是否存在
            if ( !file.Exists ) throw new FileNotFoundException( string.Format( "Config file '{0}' was not found." , file.Name ) );

            // 設定屬性
            foreach ( var kv in properties ?? new Dictionary<string , string>() )
                log4net.GlobalContext.Properties[kv.Key] = kv.Value;

            // 設定config檔
            var configuration = XmlConfigurator.Configure( file );

            // 創立logger並且設定成指定型別
            Log = LogManager.GetLogger( typeName );
        }

        #region PublicProperties
        /// <summary>
        /// Ecad log扩展变量,用于调试信息显示错误  
        /// </summary>
        public bool HasDebugMessage { get; private set; }

        /// <summary>
        /// Ecad log扩展变量,用于调试信息显示错误
        /// </summary>
        public bool HasInfoMessage { get; private set; }

        /// <summary>
        /// Ecad log扩展变量,用于调试信息显示错误  
        /// </summary>
        public bool HasWarnMessage { get; private set; }

        /// <summary>
        /// Ecad log扩展变量,用于调试信息显示错误  
        /// </summary>
        public bool HasErrorMessage { get; private set; }

        /// <summary>
        ///  Ecad log扩展变量,用于调试信息显示错误    
        /// </summary>
        public bool HasFatalMessage { get; private set; }

        /// <summary>
        /// Ecad log扩展变量,用于调试信息显示错误
        /// </summary>
        public bool HasMessage => HasDebugMessage || HasInfoMessage || HasWarnMessage || HasErrorMessage || HasFatalMessage || false;

        /// <summary>
        /// Ecad log扩展功能
        /// </summary>
        public void ResetHasMessageFlags()
        {
            // Clears all five level flags together; this is the only place they return to false. A
            // caller that wants to know whether one step logged anything must call this first,
            // after which HasMessage reads false until the next logging call.
            this.HasDebugMessage = false;
            this.HasInfoMessage = false;
            this.HasWarnMessage = false;
            this.HasErrorMessage = false;
            this.HasFatalMessage = false;
        }

        /// <summary>
        /// Ecad log扩展功能 用于指定將訊息對指定appender類型進行操作
        /// </summary>
        private static bool ForEachAppender<T>( Action<T> forEach , Predicate<T> where ) where T : IAppender
        {
            where = where ?? new Predicate<T>( x => true );
            // Searches only the root logger's own appenders, not those attached to named child
            // loggers. The cast requires the default repository to be a log4net Hierarchy and
            // throws InvalidCastException otherwise. By this point a null where has already become
            // an always-true predicate.
            var appender = ( (Hierarchy)LogManager.GetRepository() ).Root.Appenders
                .OfType<T>()
                .Where( x => where( x ) );
            // The query is lazy: it is evaluated here for forEach and evaluated again by Any
            // below, so the result reflects the appenders that match after forEach has run.
            foreach ( T item in appender ) forEach( item );
            // Returns true when at least one appender of type T passes the filter; when none does,
            // forEach is never called and false comes back.
            return appender.Any();
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public static bool ForEachFileAppender( Action<object> forEach , Predicate<object> where = null )
        {
            // Action<object> and Predicate<object> convert to their FileAppender forms because
            // both delegate types are contravariant. Callers therefore receive each FileAppender
            // typed as object and must cast it. RollingFileAppender derives from FileAppender, so
            // OfType includes those as well.
            return ForEachAppender<FileAppender>( forEach , where );
        }

        /// <summary>
        /// Ecad log扩展功能   
        /// </summary>
        public static bool ForEachMemoryAppender( Action<object> forEach , Predicate<object> where = null )
        {
            // Uses the same contravariant conversion, filtering to MemoryAppender instances;
            // returns false if the root logger has none.
            return ForEachAppender<MemoryAppender>( forEach , where );
        }
        #endregion

        #region ILog
        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void Debug( object message )
        {
            // The flag is set before forwarding and without checking IsDebugEnabled, so
            // HasDebugMessage becomes true even when the Debug level is switched off and nothing
            // is written. Every overload below follows this set-then-forward order for its own
            // level.
            this.HasDebugMessage = true;
            this.Log.Debug( message );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void Debug( object message , Exception exception )
        {
            // Passes the exception through so the wrapped log receives it alongside the message.
            this.HasDebugMessage = true;
            this.Log.Debug( message, exception );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void DebugFormat( string format , params object[] args )
        {
            this.HasDebugMessage = true;
            // The argument array is passed on whole, not re-expanded, so the wrapped log's params
            // overload receives exactly the elements the caller gave.
            this.Log.DebugFormat( format, args );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void DebugFormat( string format , object arg0 )
        {
            this.HasDebugMessage = true;
            this.Log.DebugFormat( format
            , arg0 );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void DebugFormat( string format , object arg0 , object arg1 )
        {
            this.HasDebugMessage = true;
            this.Log.DebugFormat( format , arg0 , arg1 );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void DebugFormat( string format , object arg0 , object arg1 , object arg2 )
        {
            this.HasDebugMessage = true;
            this.Log.DebugFormat( format , arg0 , arg1 , arg2 );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void DebugFormat( IFormatProvider provider , string format , params object[] args )
        {
            // The provider is forwarded as well, so culture-sensitive values such as numbers and
            // dates are formatted by it rather than by the current culture.
            this.HasDebugMessage = true;
            this.Log.DebugFormat( provider , format , args );
        }

        /// <summary>
        /// Ecad log扩展功能
        /// </summary>
        public void Info( object message )
        {
            // Sets only HasInfoMessage and leaves the other level flags as they were; for example,
            // after Debug then Info, both flags and HasMessage are true.
            this.HasInfoMessage = true;
            this.Log.Info( message );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void Info( object message , Exception exception )
        {
            this.HasInfoMessage = true;
            this.Log.Info( message, exception);
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void InfoFormat( string format , params object[] args )
        {
            this.HasInfoMessage = true;
            this.Log.InfoFormat( format , args );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void InfoFormat( string format , object arg0 )
        {
            this.HasInfoMessage = true;
            this.Log.InfoFormat( format , arg0 );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void InfoFormat( string format , object arg0 , object arg1 )
        {
            this.HasInfoMessage = true;
            this.Log.InfoFormat( format , arg0 , arg1 );
        }

        /// <summary>
        /// Ecad log扩展功能
        /// </summary>
        public void InfoFormat( string format , object arg0 , object arg1 , object arg2 )
        {
            this.HasInfoMessage = true;
            this.Log.InfoFormat( format , arg0 , arg1 , arg2 );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void InfoFormat( IFormatProvider provider , string format , params object[] args )
        {
            this.HasInfoMessage = true;
            this.Log.InfoFormat( provider , format , args );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void Warn( object message )
        {
            // Marks HasWarnMessage the same way, so a warning logged while Warn is disabled still
            // counts.
            this.HasWarnMessage = true;
            this.Log.Warn( message );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void Warn( object message , Exception exception )
        {
            this.HasWarnMessage = true;
            this.Log.Warn( message, exception);
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void WarnFormat( string format , params object[] args )
        {
            this.HasWarnMessage = true;
            this.Log.WarnFormat( format , args );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void WarnFormat( string format , object arg0 )
        {
            this.HasWarnMessage = true;
            this.Log.WarnFormat( format , arg0 );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void WarnFormat( string format , object arg0 , object arg1 )
        {
            this.HasWarnMessage = true;
            this.Log.WarnFormat( format , arg0 , arg1 );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void WarnFormat( string format , object arg0 , object arg1 , object arg2 )
        {
            this.HasWarnMessage = true;
            this.Log.WarnFormat( format , arg0 , arg1 , arg2);
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void WarnFormat( IFormatProvider provider , string format , params object[] args )
        {
            this.HasWarnMessage = true;
            this.Log.WarnFormat( provider , format , args );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void Error( object message )
        {
            // Sets HasErrorMessage, which a caller can test on its own to tell errors apart from
            // lower levels after a run.
            this.HasErrorMessage = true;
            this.Log.Error( message );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void Error( object message , Exception exception )
        {
            this.HasErrorMessage = true;
            this.Log.Error( message, exception);
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void ErrorFormat( string format , params object[] args )
        {
            this.HasErrorMessage = true;
            this.Log.ErrorFormat( format , args );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void ErrorFormat( string format , object arg0 )
        {
            this.HasErrorMessage = true;
            this.Log.ErrorFormat( format , arg0 );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void ErrorFormat( string format , object arg0 , object arg1 )
        {
            this.HasErrorMessage = true;
            this.Log.ErrorFormat( format , arg0 , arg1 );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void ErrorFormat( string format , object arg0 , object arg1 , object arg2 )
        {
            this.HasErrorMessage = true;
            this.Log.ErrorFormat( format , arg0 , arg1 , arg2);
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void ErrorFormat( IFormatProvider provider , string format , params object[] args )
        {
            this.HasErrorMessage = true;
            this.Log.ErrorFormat( provider , format , args);
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void Fatal( object message )
        {
            // Sets HasFatalMessage; like the other flags, it stays set until ResetHasMessageFlags.
            this.HasFatalMessage = true;
            this.Log.Fatal( message );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void Fatal( object message , Exception exception )
        {
            this.HasFatalMessage = true;
            this.Log.Fatal( message , exception );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void FatalFormat( string format , params object[] args )
        {
            this.HasFatalMessage = true;
            this.Log.FatalFormat( format , args );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void FatalFormat( string format , object arg0 )
        {
            this.HasFatalMessage = true;
            this.Log.FatalFormat( format , arg0 );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void FatalFormat( string format , object arg0 , object arg1 )
        {
            this.HasFatalMessage = true;
            this.Log.FatalFormat( format , arg0 , arg1 );
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void FatalFormat( string format , object arg0 , object arg1 , object arg2 )
        {
            this.HasFatalMessage = true;
            this.Log.FatalFormat( format , arg0 , arg1 , arg2);
        }

        /// <summary>
        /// Ecad log扩展功能 
        /// </summary>
        public void FatalFormat( IFormatProvider provider , string format , params object[] args )
        {
            this.HasFatalMessage = true;
            this.Log.FatalFormat( provider , format , args );
        }

        /// <summary>
        /// Logger功能 
        /// </summary>
        public bool IsDebugEnabled => this.Log.IsDebugEnabled;

        /// <summary>
        /// Logger功能 
        /// </summary>
        public bool IsInfoEnabled => this.Log.IsInfoEnabled;

        /// <summary>
        /// Logger功能 
        /// </summary>
        public bool IsWarnEnabled => this.Log.IsWarnEnabled;

        /// <summary>
        /// Logger功能 
        /// </summary>
        public bool IsErrorEnabled => this.Log.IsErrorEnabled;

        /// <summary>
        /// Logger功能 
        /// </summary>
        public bool IsFatalEnabled => this.Log.IsFatalEnabled;

        /// <summary>
        /// Explicit implementation, reachable only through an ILoggerWrapper reference. It exposes
        /// the log4net ILogger inside the wrapped log rather than this wrapper, so code that logs
        /// through it bypasses the per-level flags.
        /// </summary>
        ILogger ILoggerWrapper.Logger => this.Log.Logger;

        #endregion
    }
}
