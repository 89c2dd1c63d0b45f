/*
 * Exposes the app's user settings as bindable properties that read and write through
 * SettingManager, each under a fixed key with a default returned when nothing is stored. Most
 * setters also raise a change notice and set IsEdited, which SettingsViewModel checks when its
 * page closes to decide whether to announce an update. AutoNetworkSearch and AutoSpellWord keep
 * each other consistent, because spelling aloud requires network search.
 */
using System;
using Caliburn.Micro;
using Phone.Framework;
using Phone.Framework.Config;

namespace ElviLia.ViewModels
{
    public class ElviLiaSetting : Caliburn.Micro.PropertyChangedBase
    {
        SettingManager _settingManager;
        public ElviLiaSetting(SettingManager settingManager)
        {
            _settingManager = settingManager;

        }

        /// <summary>
        /// Set by most setters below and cleared by SettingsViewModel; nothing in this class resets
        /// it.
        /// </summary>
        public bool IsEdited { get; set; }


        /// <summary>
        /// 最大搜索结果
        /// </summary>
        public int SearchResultCount
        {
            // Each getter reads the store on every access, so a default such as 10 is returned
            // until a value is first set, and that default is never written back.
            get { return _settingManager.Get<int>("SearchResultCount", 10); }
            set
            {
                _settingManager.Set("SearchResultCount", value);
                NotifyOfPropertyChange("SearchResultCount");

                IsEdited = true;
            }
        }

        /// <summary>
        /// 搜索优先级
        /// </summary>
        public string SearchPriority
        {
            // String settings are stored as given; this class does not check them against any list
            // of allowed values.
            get { return _settingManager.Get<string>("SearchPriority", "Normal"); }
            set
            {
                _settingManager.Set("SearchPriority", value);
                NotifyOfPropertyChange("SearchPriority");

                IsEdited = true;
            }
        }

        /// <summary>
        /// 词条显示模式
        /// </summary>
        public string WordItemTemplate
        {
            get { return _settingManager.Get<string>("WordItemTemplate", "Normal"); }
            set
            {
                _settingManager.Set("WordItemTemplate", value);
                NotifyOfPropertyChange("WordItemTemplate");

                IsEdited = true;
            }
        }

        /// <summary>
        /// 搜索结果大小写区分
        /// </summary>
        public bool IsCaseSensitive
        {
            get { return _settingManager.Get<bool>("IsCaseSensitive",false); }
            set
            {
                _settingManager.Set("IsCaseSensitive", value);
                NotifyOfPropertyChange("IsCaseSensitive");

                IsEdited = true;
            }
        }

        /// <summary>
        /// 自动进行网络搜索
        /// </summary>
        public bool AutoNetworkSearch
        {
            get { return _settingManager.Get<bool>("AutoNetworkSearch",true); }
            set
            {
                _settingManager.Set("AutoNetworkSearch", value);
                NotifyOfPropertyChange("AutoNetworkSearch");

                // Turning network search off also turns spelling off. The chain stops after one
                // step: AutoSpellWord's setter calls back here only when given true, and here it
                // passes false. Neither this setter nor AutoSpellWord's sets IsEdited.
                if (!value)
                {
                    AutoSpellWord = value;
                }
            }
        }

        /// <summary>
        ///当查询单词时自动读音
        /// </summary>
        public bool AutoSpellWord
        {
            get { return _settingManager.Get<bool>("AutoSpellWord", false); }
            set
            {
                _settingManager.Set("AutoSpellWord", value);
                NotifyOfPropertyChange("AutoSpellWord");

                // Turning spelling on forces network search on. That setter calls back here only
                // when given false, so setting true here ends after one extra write.
                if (value)
                {
                    AutoNetworkSearch = true;
                }
            }
        }

        /// <summary>
        /// 搜索引擎
        /// </summary>
        public string SearchEngine
        {
            get { return _settingManager.Get<string>("SearchEngine", "youdao"); }
            set
            {
                _settingManager.Set("SearchEngine", value);
                NotifyOfPropertyChange("SearchEngine");

                IsEdited = true;
            }
        }

        /// <summary>
        /// 提醒每天背单词
        /// </summary>
        public bool EnableRemindNotification
        {
            get { return _settingManager.Get<bool>("EnableRemindNotification", false); }
            set
            {
                _settingManager.Set("EnableRemindNotification", value);
                NotifyOfPropertyChange("EnableRemindNotification");

                IsEdited = true;
            }
        }

        /// <summary>
        /// 提醒时间
        /// </summary>
        public DateTime RemindTime
        {
            // With nothing stored, every read returns the current time, so the value changes from
            // one read to the next until a time is saved.
            get { return _settingManager.Get<DateTime>("RemindTime", DateTime.Now); }
            set
            {
                _settingManager.Set("RemindTime", value);
                NotifyOfPropertyChange("RemindTime");

                IsEdited = true;
            }
        }

        /// <summary>
        /// 网络单词库
        /// </summary>
        public string SelectedWordLibrary
        {
            get { return _settingManager.Get<string>("SelectedWordLibrary", "cet4"); }
            set
            {
                _settingManager.Set("SelectedWordLibrary", value);
                NotifyOfPropertyChange("SelectedWordLibrary");

                IsEdited = true;
            }
        }

        /// <summary>
        /// 退出前显示警告
        /// </summary>
        public bool ShowWarnWhenExit
        {
            get { return _settingManager.Get<bool>("ShowWarnWhenExit", true); }
            set
            {
                _settingManager.Set("ShowWarnWhenExit", value);
                NotifyOfPropertyChange("ShowWarnWhenExit");

                IsEdited = true;
            }
        }

    }
}
