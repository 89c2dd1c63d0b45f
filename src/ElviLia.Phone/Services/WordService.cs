/*
 * Looks up words and their extension rows in the local db and fetches definitions from a remote
 * dictionary service, whose XML response is mapped onto the dict type. GetWordExtesion creates and
 * saves an extension row on first request instead of returning null. The two network methods work
 * through callbacks. AsyncUpdateNetWord copies pron, def and audio onto an existing Word on the UI
 * thread. AsyncAddNetWord builds a new Word with its extension and hands the database write and
 * the caller's callback to ThreadManager.Instance.AddTask.
 */
using System.Linq;
using ElviLia.Phone.Entity;
using Phone.Framework;
using Phone.Framework.Net;
using Phone.Framework.Threads;

namespace ElviLia.Phone.Services
{
    public class WordService : BaseDataService
    {
        public Word GetWord(string wordName)
        {
            return db.Words.FirstOrDefault(e => e.Name == wordName);
        }

        public WordExtesion GetWordExtesion(string wordName)
        {
            var entity = db.WordExtesions.FirstOrDefault(e => e.Name == wordName);

            // A missing row is created and saved on demand, so callers get an extension rather
            // than null.
            if (entity == null)
            {
                return AddWordExtesion(wordName);
            }
            
            return entity;
        }

        public WordExtesion AddWordExtesion(string wordName)
        {
            var entity = new WordExtesion
                             {
                                 Name = wordName
                             };
            db.WordExtesions.InsertOnSubmit(entity);
            Update();

            return entity;
        }

        public void AsyncUpdateNetWord(Word word, System.Action action)
        {
            // DICTCNURL is a format string that receives the word's name in place of its first
            // placeholder.
            WebUtils.DoXMLGet<dict>(string.Format(Constant.DICTCNURL, word.Name),
                 obj =>
                     {
                         UIThread.Invoke(() =>
                                             {
                                                 word.Pron = obj.pron;
                                                 word.Explain = obj.def;
                                                 word.Audio = obj.audio;

                                                 // Update is queued with AddTask rather than run
                                                 // here, and action is invoked right after, so the
                                                 // callback does not wait for the save.
                                                 ThreadManager.Instance.AddTask(() => Update());
                                                 action.Invoke();
                                             });

                     });
        }

        public void AsyncAddNetWord(string wordText, System.Action<Word> action)
        {
            WebUtils.DoGet<dict>(string.Format(Constant.DICTCNURL, wordText), null, DataType.XML,
               obj =>
               {
                   // IsFound is false only when def is "Not Found" and there are no suggestions;
                   // in that case action receives null and nothing is stored.
                   if (obj.IsFound)
                   {
                       // The extension is attached under the same key with an empty comment.
                       var word = new Word()
                                      {
                                          Name = obj.key,
                                          Explain = obj.def,
                                          Pron = obj.pron,
                                          Audio = obj.audio,
                                        WordExtesion = new WordExtesion()
                                        {
                                            Name = obj.key,
                                            Comment = string.Empty,
                                        }
                                      };

                       ThreadManager.Instance.AddTask(() =>
                                                          {
                                                              // The key from the response is checked, not
                                                              // wordText, so a word already stored under that key
                                                              // is not inserted again; action still receives the
                                                              // newly built Word object in that case.
                                                              if (!db.Words.Any((e => e.Name == obj.key)))
                                                              {
                                                                  db.Words.InsertOnSubmit(word);
                                                                  Update();
                                                              }
                                                              action.Invoke(word);
                                                          });
                   }
                   else
                   {
                       action.Invoke(null);
                   }
               });
       }
    }
}
