using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;
using Microsoft.Xna.Framework.Media;
using Phone.Framework;

namespace ElviLia.Views
{
    public partial class PeriodicAgentPage : PhoneApplicationPage
    {
        /// <summary>
        /// Fills the list with ten sample items, name0 to name9, selected by their Name.
        /// </summary>
        public PeriodicAgentPage()
        {
            InitializeComponent();
            List<Demo> lst = new List<Demo>();
            for (int i = 0; i < 10; i++)
            {
                lst.Add(new Demo() { Name = "name" + i });
            }
            box_Element.ItemsSource = lst;
            box_Element.SelectedValuePath = "Name";
        }

        public class Demo
        {
            public string Name
            {
                get;
                set;
            }
        }


        /// <summary>
        /// This one name identifies the scheduled task for Find, Add, Remove and LaunchForTest.
        /// </summary>
        string periodicTaskName = "ElviLiaTaskPeriodicAgent";
        PeriodicTask periodicTask;

        /// <summary>
        /// Remove throws when no action of that name is scheduled. Catching it lets removal be
        /// called whether or not the task exists.
        /// </summary>
        private void RemoveAgent(string name)
        {
            try
            {
                ScheduledActionService.Remove(name);
            }
            catch (Exception ex)
            {
            }
        }

        private void StartPeriodicAgent()
        {
            // Obtain a reference to the period task, if one exists
            periodicTask = ScheduledActionService.Find(periodicTaskName) as PeriodicTask;

            // If the task already exists, remove the task and then add it again to update 
            // the schedule
            if (periodicTask != null)
            {
                RemoveAgent(periodicTaskName);
            }

            // After removal a new instance is needed; the same name keeps later lookups working.
            periodicTask = new PeriodicTask(periodicTaskName);

            // The description is required for periodic agents. This is the string that the user
            // will see in the background services Settings page on the device.
            periodicTask.Description = "This demonstrates a periodic task.";

            // Place the call to Add in a try block in case the user has disabled agents.
            try
            {
                ScheduledActionService.Add(periodicTask);

                // Use LaunchForTest to launch the agent in ten seconds.
                ScheduledActionService.LaunchForTest(periodicTaskName, TimeSpan.FromSeconds(10));
            }
            catch (InvalidOperationException exception)
            {
            }
        }

        private void StartAgent_Click(object sender, RoutedEventArgs e)
        {
            StartPeriodicAgent();
        }

        /// <summary>
        /// Asks the system to run the agent in ten seconds for testing. If the task is not
        /// scheduled, the error message is shown.
        /// </summary>
        private void LaunchForTest_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ScheduledActionService.LaunchForTest(periodicTaskName, TimeSpan.FromSeconds(10));
            }
            catch (InvalidOperationException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void RemoveAgent_Click(object sender, RoutedEventArgs e)
        {
            RemoveAgent(periodicTaskName);
        }
    }
}
