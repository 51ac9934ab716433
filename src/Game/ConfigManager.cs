/*
 * Serves XML config documents, preferring copies downloaded into persistent storage over the
 * packaged ones on non-editor platforms. The constructor makes sure a config folder exists, then
 * starts a background thread that fetches four files from the base URL, checks that each parses,
 * and writes it to disk. loadDoc reads a cached copy under the same lock the writer takes, so it
 * never opens a file that cacheFile is still writing. It falls back to the resource loader when
 * there is no cache or the cache fails to load. waitForSync blocks until the download thread ends.
 */
using Testable;
using UnityEngine;
using System.IO;
using System.Net;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Threading;
using System;

namespace Game {
    public class ConfigManager {

        /// <summary>
        /// Set just before a cached file is parsed; on editor platforms it is never changed.
        /// </summary>
        public bool lastCacheHit {
            get; private set;
        }

        #region private
        private IResourceLoader loader;
        private IUtil util;
        private string baseUrl;
        private Thread thread;
        private string persistentDataPath;
        private WebClient client=new WebClient();
        /// <summary>
        /// Shared by loadDoc and the download thread to guard the cached files.
        /// </summary>
        private object syncLock = new object();
        private ILogger logger;
        #endregion

        public ConfigManager(IResourceLoader loader, IUtil util, ILogger logger, [Ninject.Named("referralsServiceUrl")]string baseUrl) {
            this.loader = loader;
            this.util = util;
            this.baseUrl = baseUrl;
            this.logger = logger;
            this.persistentDataPath = util.persistentDataPath;

            // File.Create in cacheFile does not create folders, so "config" must exist before any
            // download is written into it.
            var cacheRoot = new DirectoryInfo(Path.Combine(util.persistentDataPath, "config"));
            if (!cacheRoot.Exists) {
                cacheRoot.Create();
            }

            // Downloads run while the game keeps loading, so loadDoc calls made before they finish
            // get the older cache or the packaged file.
            this.tryFetchlatest();
        }

        public void waitForSync() {
            if (this.thread != null) {
                this.thread.Join();
            }
        }

        public XDocument loadDoc(string filepath) {
            // Editor platforms skip the cache and always use the packaged config.
            if (util.Platform != RuntimePlatform.OSXEditor && util.Platform != RuntimePlatform.WindowsEditor) {
                try {
                    lock (syncLock) {
                        // Callers pass the path without an extension, so "config/config" maps to
                        // <persistentDataPath>/config/config.xml, the same path cacheFile writes
                        // for "config/config.xml".
                        var cachedFile = new FileInfo(Path.Combine(util.persistentDataPath, filepath+".xml"));
                        if (cachedFile.Exists) {
                            logger.Log("Found local cache of " + filepath);
                            lastCacheHit = true;
                            return XDocument.Load(cachedFile.FullName);
                        } else {
                            logger.Log("No local cache of " + filepath);
                            lastCacheHit = false;
                        }
                    }
                } catch (Exception e) {
                    logger.Log(e.Message);
                    logger.Log("Error parsing downloaded config, reverting to packaged:" + filepath);
                }
            }
            logger.Log("Using local config file:" + filepath);
            return loader.loadDoc(filepath);
        }

        private void tryFetchlatest() {
            thread = new Thread(new ThreadStart(this.doTryFetchLatest));
            // A background thread does not keep the process alive if the game quits mid-download.
            thread.IsBackground = true;
            thread.Start();
        }

        private void doTryFetchLatest() {
            cacheFile("config/weaponconfig.xml");
            cacheFile("config/levels.xml");
            cacheFile("config/inventory.xml");
            cacheFile("config/config.xml");
        }

        private void cacheFile(string file) {
            var url = baseUrl + "/" + file;
            try {

                logger.Log("Attempting to fetch " + file);

                using (var sr = new StreamReader(client.OpenRead(url))) {
                    var contents = sr.ReadToEnd();
                    logger.Log("Fetched: " + file);
                    try {
                        // The parse only validates the text; content that fails to parse returns
                        // early and leaves the previous cache untouched.
                        XDocument.Parse(contents);
                        logger.Log("Parsed OK: " + file);
                    } catch (Exception) {
                        logger.Log("Problem parsing: " + file);
                        return;
                    }

                    var destpath=Path.Combine(persistentDataPath,file);
                    // Only the disk write is locked, so a slow download never blocks loadDoc.
                    lock (syncLock) {
                        using (TextWriter tw = new StreamWriter(File.Create(destpath))) {
                            tw.Write(contents);
                            logger.Log("Cached locally: " + file);
                        }
                    }
                }
            } catch (Exception e) {
                // Network and IO errors skip only this file; the remaining files are still
                // attempted.
                logger.Log("Problem caching: " + e.Message);
            }
        }
    }
}
