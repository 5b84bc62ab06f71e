/*
 * Configures log4net in code and writes entries through it. Setup adds a date-rolling file
 * appender and a memory appender to the root logger and marks the repository configured. The
 * WriteLog overloads then get a logger for the given type and write exceptions at Error level and
 * text at Info level. Each Setup call adds another pair of appenders.
 */
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using System;

namespace Log4Net
{
    /// <summary>
    /// Log4Net组件的日志帮助类
    /// </summary>
    public class LogHelper
    {
        /// <summary>
        /// 配置Log4Net日志
        /// </summary>
        public static void Setup(string appName)
        {
            var repo = (Hierarchy)LogManager.GetRepository();

            var pattern = new PatternLayout
            {
                ConversionPattern = "%newline " +
                "%nData：%date " +
                "%nID:[%thread] " +
                "%nNivel：  %-5level " +
                "%nClasse：%logger property: [%property{NDC}] - " +
                "%nDescrição：%message%newline %n"
            };
            pattern.ActivateOptions();

            // StaticLogFileName is false, so each file's name is the folder path plus the
            // DatePattern output. For appName "Srv" this gives yyyy\yyyyMM\yyyyMMdd_Srv.txt, with
            // the dates filled in.
            var roller = new RollingFileAppender
            {
                AppendToFile = true,
                File = @"C:\SYSMON\Servidor\log\",
                RollingStyle = RollingFileAppender.RollingMode.Date,
                DatePattern = @"yyyy\\yyyyMM\\yyyyMMdd'_" + $"{appName}.txt'",

                Layout = pattern,
                MaxSizeRollBackups = 100,
                MaximumFileSize="1GB",
                StaticLogFileName = false
            };
            roller.ActivateOptions();
            repo.Root.AddAppender(roller);

            var memory = new MemoryAppender();
            // With the threshold at Off, this appender keeps no events.
            memory.Threshold = log4net.Core.Level.Off;
            memory.ActivateOptions();
            repo.Root.AddAppender(memory);
            repo.Configured = true;
        }

        /// <summary>
        /// 记录异常日志
        /// </summary>
        public static void WriteLog(Type t, Exception ex)
        {
            var log = LogManager.GetLogger(t);
            log.Error("Error", ex);
        }

        /// <summary>
        /// 记录文本日志
        /// </summary>
        public static void WriteLog(Type t, string msg)
        {
            var log = LogManager.GetLogger(t);
            log.Info(msg);
        }
    }
}
