/*
 * Synchronizes one controller's fuel-filling records with a remote video system over a TcpVideo
 * connection, in three guarded steps. First it sends the whole user table as drivers, then it asks
 * the video system for its time zone, then it sends each unchecked filling and writes back the
 * video file id that the system returns. Two SaveVideo overloads do the same work and differ only
 * in logging and progress reporting: one takes a logger plus a worker or forms and routes progress
 * through ReportProgress, the other uses the static FormMain logger and an IProgress sink. Each
 * step catches and logs its own exceptions, so a failed step does not stop the next one, and the
 * passed database context is disposed at the end.
 */
using SolroNor;
using SolroNor.Data;
using SolroNor.Source;
using SolroNor.Source.Utils2.Communicator;
using FendevikVideo.Remoting;
using BLToolkit.Data.Linq;
using SolroNor.Properties;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Resources;

namespace SolroNor.Source.Utils
{
    public class SaveVideoSystem
    {
        /// <summary>
        /// Shared resource lookup for the SolroNor.Dialogs table in this assembly, read for the
        /// localized VideoSync progress text.
        /// </summary>
        public static ResourceManager _loc = new ResourceManager("SolroNor.Dialogs", typeof(SaveVideoSystem).Assembly);
        public SaveVideoSystem()
        {
        }
        /// <summary>
        /// Does nothing unless Settings.Default.IsVideo is set and the controller has a non-empty
        /// VideoServer and a nonzero VideoServerIdCamera. When it does run, progress is reported
        /// through ReportProgress at 0, 25, 30 and 100 percent, and db is disposed in the finally
        /// block.
        /// </summary>
        public void SaveVideo(FendevikDB db, DbController controller, Logger _logger, BackgroundWorker worker, FormReadInfo form, FormMain formMain)
        {
            if (Settings.Default.IsVideo)
            {
                int j = 0;
                // If the server address is empty or the camera id is zero, the method returns
                // without touching db, so the context is left open for the caller in that case.
                if (controller.VideoServer != "" && controller.VideoServerIdCamera != 0)
                {
                    try
                    {
                        // Each step below checks v.Video for null, so a connection that yields no
                        // Video object skips every remote call but still reports all progress
                        // stages.
                        SolroNor.Video.TcpVideo v = new SolroNor.Video.TcpVideo(controller.VideoServer);
                        _logger.Info("Контроллер {0} - {1}. Журнал. Работа с видеосистемой", controller.Id, controller.Description);

                        string messageInfo = String.Format(_loc.GetString("VideoSync"));
                        ReportProgress(worker, form, formMain, messageInfo, controller, 0);
                        #region 1- Передача водителей
                        try
                        {
                            // Every DbUsers row is mapped to a Driver with its Id and FullName, so
                            // the whole user table is sent, not only users linked to this
                            // controller.
                            List<DbUsers> users = db.Users.ToList();
                            List<Driver> drivers = new List<Driver>();
                            for (j = 0; j < users.Count; j++)
                            {
                                Driver driver = new Driver();
                                driver.ID = users[j].Id;
                                driver.Name = users[j].FullName;
                                drivers.Add(driver);
                            }
                            if (v.Video != null)
                            {
                                // The credential string is VideoUser passed through the Rijndael
                                // Encrypt helper, a colon, then VideoPassword as stored. The
                                // returned bool is only logged, so false does not stop the later
                                // steps.
                                bool b1 = v.Video.SetDrivers(SolroNor.Key.Crypt.Rijndael.Encrypt(controller.VideoUser, "VIDEO_LOGIN_CRYPT_KEY") + ":" + controller.VideoPassword, drivers);
                                _logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. SetDrivers = {2}", controller.Id, controller.Description, b1.ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            _logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. {2}\r\n{3}", controller.Id, controller.Description, ex.Message, ex.StackTrace);
                        }
                        #endregion
                        ReportProgress(worker, form, formMain, messageInfo, controller, 25);
                        #region 2 - Получаем часовой пояс видеосистемы
                        // Local is the fallback: if GetTimeZone fails or throws, filling times are
                        // sent in the local zone unchanged.
                        TimeZoneInfo timeZone = TimeZoneInfo.Local;
                        try
                        {
                            if (v.Video != null)
                            {
                                bool b2 = v.Video.GetTimeZone(ref timeZone);
                                _logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. GetTimeZone = {2}", controller.Id, controller.Description, b2.ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            _logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. {2}\r\n{3}", controller.Id, controller.Description, ex.Message, ex.StackTrace);
                        }
                        #endregion
                        ReportProgress(worker, form, formMain, messageInfo, controller, 30);

                        try
                        {
                            #region 3 - Передача операций

                            if (v.Video != null)
                            {
                                // Only this controller's fillings with IsCheckVideo 0 are taken.
                                // Once a row is marked 1 below, it is not sent again on later
                                // runs.
                                List<DbFillings> fillings = db.Fillings.Where(c => (long)c.IdController == controller.Id && c.IsCheckVideo == 0).ToList();
                                List<Filling> fil = new List<Filling>();
                                for (j = 0; j < fillings.Count; j++)
                                {
                                    Filling f = new Filling();
                                    f.userId = fillings[j].IdUser;
                                    f.doze = (decimal)fillings[j].Litre;
                                    // DateFilling is a tick count, and a DateTime built from ticks
                                    // has Unspecified kind, which ConvertTime treats as local
                                    // time. Example: with local UTC+3 and a video zone of UTC+5, a
                                    // filling at 10:00 is sent as 12:00.
                                    System.DateTime dtime = TimeZoneInfo.ConvertTime(new System.DateTime(fillings[j].DateFilling), timeZone);
                                    f.time = new FendevikVideo.Remoting.DateTime();
                                    f.time.GetDateTime(dtime);
                                    fil.Add(f);
                                }
                                // fil is passed by ref, and the results are read back from it by
                                // the same index as fillings. This assumes the returned list keeps
                                // that order and has at least as many items; a shorter list throws
                                // at fil[j] into this step's catch, possibly after some rows were
                                // already updated.
                                bool b3 = v.Video.GetVideoArchive(SolroNor.Key.Crypt.Rijndael.Encrypt(controller.VideoUser, "VIDEO_LOGIN_CRYPT_KEY") + ":" + controller.VideoPassword,
                                   controller.VideoServerIdCamera, ref fil);
                                _logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. GetVideoArchive = {2}", controller.Id, controller.Description, b3.ToString());
                                if (b3)
                                {
                                    bool b1 = false;
                                    // Scans from the last filling backwards. Once a nonzero
                                    // IdVideo is seen, b1 stays true, and that row and every
                                    // lower-indexed row are marked checked, even rows whose
                                    // IdVideo is 0. Example: returned ids [0, 7, 0] leave index 2
                                    // unchecked, mark index 1, and mark index 0 with IdVideo 0.
                                    for (j = fillings.Count - 1; j >= 0; j--)
                                    {
                                        fillings[j].IdVideo = fil[j].idVideoFile;
                                        if (fillings[j].IdVideo != 0 | b1)
                                        {
                                            //Записываем только если пришел ответ
                                            fillings[j].IsCheckVideo = 1;
                                            b1 = true;
                                        }
                                        // Every fetched row is written back, marked or not, so an
                                        // unmarked row still stores the IdVideo it got, which may
                                        // be 0.
                                        db.Update(fillings[j]);
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            _logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. {2}\r\n{3}", controller.Id, controller.Description, ex.Message, ex.StackTrace);
                        }
                        #endregion
                        // 100 is reported even when a step failed, because each step swallows its
                        // own exception.
                        ReportProgress(worker, form, formMain, messageInfo, controller, 100);
                    }
                    catch (Exception ex)
                    {
                        _logger.Info("Контроллер {0} - {1}. Журнал. Ошибка с синхронизацией с видеосистемой. {2}\r\n{3}", controller.Id, controller.Description, ex.Message, ex.StackTrace);
                    }
                    finally
                    {
                        // The caller's context is disposed here whenever the sync was attempted,
                        // so it must not be used again after this call.
                        if (db != null)
                            db.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow, guards, reverse marking and disposal as the other overload. Logging goes to
        /// the static FormMain._logger, and progress goes to the IProgress sink with the controller
        /// description at 0, 25, 30 and 100 percent.
        /// </summary>
        public void SaveVideo(FendevikDB db, DbController controller, IProgress progress)
        {
            if (Settings.Default.IsVideo)
            {
                int j = 0;
                if (controller.VideoServer != "" && controller.VideoServerIdCamera != 0)
                {
                    try
                    {
                        SolroNor.Video.TcpVideo v = new SolroNor.Video.TcpVideo(controller.VideoServer);
                        FormMain._logger.Info("Контроллер {0} - {1}. Журнал. Работа с видеосистемой", controller.Id, controller.Description);

                        string messageInfo = String.Format(_loc.GetString("VideoSync"));
                        progress.Progress(messageInfo, 0, controller.Description);
                        #region 1- Передача водителей
                        try
                        {
                            List<DbUsers> users = db.Users.ToList();
                            List<Driver> drivers = new List<Driver>();
                            for (j = 0; j < users.Count; j++)
                            {
                                Driver driver = new Driver();
                                driver.ID = users[j].Id;
                                driver.Name = users[j].FullName;
                                drivers.Add(driver);
                            }
                            if (v.Video != null)
                            {
                                bool b1 = v.Video.SetDrivers(SolroNor.Key.Crypt.Rijndael.Encrypt(controller.VideoUser, "VIDEO_LOGIN_CRYPT_KEY") + ":" + controller.VideoPassword, drivers);
                                FormMain._logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. SetDrivers = {2}", controller.Id, controller.Description, b1.ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            FormMain._logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. {2}\r\n{3}", controller.Id, controller.Description, ex.Message, ex.StackTrace);
                        }
                        #endregion
                        progress.Progress(messageInfo, 25, controller.Description);
                        #region 2 - Получаем часовой пояс видеосистемы
                        TimeZoneInfo timeZone = TimeZoneInfo.Local;
                        try
                        {
                            if (v.Video != null)
                            {
                                bool b2 = v.Video.GetTimeZone(ref timeZone);
                                FormMain._logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. GetTimeZone = {2}", controller.Id, controller.Description, b2.ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            FormMain._logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. {2}\r\n{3}", controller.Id, controller.Description, ex.Message, ex.StackTrace);
                        }
                        #endregion
                        progress.Progress(messageInfo, 30, controller.Description);

                        try
                        {
                            #region 3 - Передача операций

                            if (v.Video != null)
                            {
                                List<DbFillings> fillings = db.Fillings.Where(c => (long)c.IdController == controller.Id && c.IsCheckVideo == 0).ToList();
                                List<Filling> fil = new List<Filling>();
                                for (j = 0; j < fillings.Count; j++)
                                {
                                    Filling f = new Filling();
                                    f.userId = fillings[j].IdUser;
                                    f.doze = (decimal)fillings[j].Litre;
                                    System.DateTime dtime = TimeZoneInfo.ConvertTime(new System.DateTime(fillings[j].DateFilling), timeZone);
                                    f.time = new FendevikVideo.Remoting.DateTime();
                                    f.time.GetDateTime(dtime);
                                    fil.Add(f);
                                }
                                bool b3 = v.Video.GetVideoArchive(SolroNor.Key.Crypt.Rijndael.Encrypt(controller.VideoUser, "VIDEO_LOGIN_CRYPT_KEY") + ":" + controller.VideoPassword,
                                   controller.VideoServerIdCamera, ref fil);
                                FormMain._logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. GetVideoArchive = {2}", controller.Id, controller.Description, b3.ToString());
                                if (b3)
                                {
                                    bool b1 = false;
                                    for (j = fillings.Count - 1; j >= 0; j--)
                                    {
                                        fillings[j].IdVideo = fil[j].idVideoFile;
                                        if (fillings[j].IdVideo != 0 | b1)
                                        {
                                            //Записываем только если пришел ответ
                                            fillings[j].IsCheckVideo = 1;
                                            b1 = true;
                                        }
                                        db.Update(fillings[j]);
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            FormMain._logger.Info("Контроллер {0} - {1}. Журнал. Синхронизация с видеосистемой. {2}\r\n{3}", controller.Id, controller.Description, ex.Message, ex.StackTrace);
                        }
                        #endregion
                        progress.Progress(messageInfo, 100, controller.Description);
                    }
                    catch (Exception ex)
                    {
                        FormMain._logger.Info("Контроллер {0} - {1}. Журнал. Ошибка с синхронизацией с видеосистемой. {2}\r\n{3}", controller.Id, controller.Description, ex.Message, ex.StackTrace);
                        // On an outer failure the sink still receives 100 percent, with an error
                        // text in place of the sync message.
                        progress.Progress("Ошибка синхронизации с видеосистемой", 100, controller.Description);
                    }
                    finally
                    {
                        if (db != null)
                            db.Dispose();
                    }
                }
            }

        }

        /// <summary>
        /// A non-null worker takes priority: it receives the percentage with messageInfo as user
        /// state, and the method returns. Otherwise form and formMain are each updated when not
        /// null, both with the VideoSync resource text read again rather than messageInfo. If all
        /// three are null, nothing is reported.
        /// </summary>
        public void ReportProgress(BackgroundWorker worker, FormReadInfo form, FormMain formMain, String messageInfo, DbController controller, int proz)
        {
            if (worker != null)
            {
                worker.ReportProgress(proz, messageInfo);
                return;
            }
            if (form != null)
            {
                // Reads controller.Description, so on this path controller must not be null.
                form.SetUpdateStateController(controller.Description, _loc.GetString("VideoSync"), proz);
            }
            if (formMain != null)
            {
                formMain._cAutoReadWrite_OnSetTextMessage(controller, _loc.GetString("VideoSync"), proz);
            }
        }
    }
}
