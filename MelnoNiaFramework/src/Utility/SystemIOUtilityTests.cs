/*
 * Unit tests for SystemIOUtility.StripExtension and for JSON cloning. The cloning tests use a
 * chain of nested classes in which each class extends Populate and CompareProperties. A test
 * builds a populated object through LessThanEverything.Create<T> or StillMore.Create and copies it
 * with FrameworkExtensions.CloneWithJSON. It then checks the copy with
 * SystemIOUtility.HaveSamePropertiesAndValues or with the virtual CompareProperties chain, where
 * each override calls its base first and adds its own fields only when that passes. The
 * StripExtension tests share the methodName field, which each test sets before calling its
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json;

namespace MelnoNia.Framework.Utility
{
    [TestClass]
    public class SystemIOUtilityTests
    {
        /// <summary>
        /// A minimal class to test clone
        /// </summary>
        class LessThanEverything : IEverything
        {
            #region Fields
            public string Name { get; set; } = null!;

            public DateTime Birthdate { get; set; }

            /// <summary>
            /// Worked out on every read from Birthdate and today's date, so it is not stored and
            /// changes with the clock.
            /// </summary>
            public int Age => GetAge(Birthdate);

            /// <summary>
            /// Calculates the age in years of the current System.DateTime object today.
            /// </summary>
            /// <param name="dateOfBirth"></param>
            public static int GetAge(DateTime dateOfBirth)
            {
                // Each date is packed as year*10000 + month*100 + day, so the subtraction followed
                // by division by 10000 counts only whole years. A birth 24 years back but one day
                // later in the year gives 240000 - 1 = 239999, which integer division turns into
                // 23, because the birthday has not come yet.
                DateTime today = DateTime.Today;

                // Get the integer date from both DateTime representation
                int todayAsInt = (today.Year * 100 + today.Month) * 100 + today.Day;
                int dobAsInt = (dateOfBirth.Year * 100 + dateOfBirth.Month) * 100 + dateOfBirth.Day;

                // Subtract the date of birth from the date of today to get which year to use
                // Divide by 10000 to strip the month and day away from the integer
                return (todayAsInt - dobAsInt) / 10000;
            }
            #endregion

            #region Public methods
            public virtual void Populate()
            {
                // The name and birthdate come from random values, and the birthdate is taken from
                // Now. Two separately populated objects are therefore not expected to compare
                // equal; comparisons are made between an object and its clone.
                Name = SystemIOUtility.GenerateRandomString(15);
                Birthdate = DateTime.Now.AddDays(- SystemIOUtility.GenerateRandomNumber(15, 5000));
            }

            public virtual bool CompareProperties(object other)
            {
                bool ret = true;
                if (other is LessThanEverything test)
                {
                    // Name must already be set, as Populate does, because Equals is called on it.
                    // Age is derived again from Birthdate on each side, so it matches whenever the
                    // birthdates match and both reads fall on the same day.
                    if (! Name.Equals(test.Name)
                        || (Birthdate != test.Birthdate)
                        || (Age != test.Age))
                    {
                        ret = false;
                    }
                }

                return ret;
            }

            /// <summary>
            /// Generic factory. Activator.CreateInstance&lt;T&gt; needs a parameterless constructor
            /// on T, and Populate is called through the interface, so the most derived override
            /// runs.
            /// </summary>
            public static T Create<T>() where T : IEverything
            {
                T ret = Activator.CreateInstance<T>();
                ret.Populate();
                return ret;
            }

            /// <summary>
            /// Null-aware and order-sensitive: two nulls are equal and a single null is not.
            /// Otherwise the counts must match and so must each element at the same index, so [1,2]
            /// and [2,1] differ.
            /// </summary>
            public static bool CompareIntList(List<int> first, List<int> second)
            {
                if ((first == null) && (second == null))
                {
                    return true;
                }
                if ((first == null) || (second == null))
                {
                    return false;
                }
                if (first.Count != second.Count)
                {
                    return false;
                }
                for (int i = 0; i < first.Count; ++i)
                {
                    if (first[i] != second[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            /// <summary>
            /// Same rules as CompareIntList, but each element is compared with string Equals, which
            /// is case-sensitive.
            /// </summary>
            public static bool CompareStringList(List<string> first, List<string> second)
            {
                if ((first == null) && (second == null))
                {
                    return true;
                }
                if ((first == null) || (second == null))
                {
                    return false;
                }
                if (first.Count != second.Count)
                {
                    return false;
                }
                for (int i = 0; i < first.Count; ++i)
                {
                    if (! first[i].Equals(second[i]))
                    {
                        return false;
                    }
                }

                return true;
            }
            #endregion
        }

        /// <summary>
        /// A mid-complexity class to test clone
        /// </summary>
        class EverythingClass : LessThanEverything
        {
            #region Fields

            /// <summary>
            /// Private field marked for Newtonsoft.Json, so a JSON round trip carries the grades
            /// even though only GetGradeList exposes them.
            /// </summary>
            [JsonProperty]
            List<int> _grades = new List<int>();

            public List<string> Classes { get; } = new List<string>();

            /// <summary>
            /// Maps each teacher to the classes taken with them, in the order they were added.
            /// </summary>
            public Dictionary<string, List<string>> Teachers { get; } = new Dictionary<string, List<string>>();
            #endregion

            #region Public methods
            public void AddGrade(string grade)
            {
                // Grades are upper-cased, so "a" and "A" both count as 4. A letter outside A to D
                // is still recorded, as 0, and pulls the average down.
                string cGrade = grade.ToUpper();
                int num = 0;
                switch (cGrade)
                {
                    case "A":
                        num = 4;
                        break;
                    case "B":
                        num = 3;
                        break;
                    case "C":
                        num = 2;
                        break;
                    case "D":
                        num = 1;
                        break;
                }

                _grades.Add(num);

            }

            /// <summary>
            /// The test is strictly greater than 2.5. Populate's grades A, D, C, B give 4, 1, 2, 3,
            /// an average of exactly 2.5, so a populated object has Passed false.
            /// </summary>
            public bool Passed => GPA > 2.5;
            public double GPA
            {
                get
                {
                    // With no grades the result is 0, so Average is never called on an empty list,
                    // where it would throw.
                    if (_grades.Count > 0)
                    {
                        return _grades.Average();
                    }

                    return 0;
                }
            }
            
            /// <summary>
            /// Each class is appended to Classes and also to its teacher's list. That list is
            /// created on the teacher's first class, so two classes with one teacher end up in a
            /// single list of two.
            /// </summary>
            public void AddClass(string classname, string teacher)
            {
                Classes.Add(classname);
                if (Teachers.TryGetValue(teacher, out List<string>? value))
                {
                    value.Add(classname);
                    return;
                }

                Teachers.Add(teacher, new List<string>() {classname});
            }

            /// <summary>
            /// Returns the live list rather than a copy.
            /// </summary>
            public List<int> GetGradeList() => _grades;
            #endregion

            #region Framework Overrides
            public override void Populate()
            {
                // The inherited name and birthdate are set first. Grades and classes are appended,
                // so calling Populate twice on one object doubles these lists.
                base.Populate();
              
                AddGrade("A");
                AddGrade("D");
                AddGrade("C");
                AddGrade("B");
                AddClass("Bird Watching 201", "McConnell");
                AddClass("Bonehead Math", "Pritchard");
                AddClass("English 214", "Trent");
                AddClass("Medieval History", "Trent");
            }

            /// <summary>
            /// Compares two of this sort of object.
            /// </summary>
            /// <param name="other">The object to compare to.</param>
            public override bool CompareProperties(object other)
            {
                bool ret = base.CompareProperties(other);
                // Only when the inherited fields match and other is also an EverythingClass are
                // grades, classes, GPA and teacher lists checked, in that order, stopping at the
                // first difference.
                if (ret && (other is EverythingClass test))
                {
                    List<int> grades = test.GetGradeList();
                    if (! CompareIntList(_grades, grades))
                    {
                        ret = false;
                    }
                    else if (! CompareStringList(Classes, test.Classes))
                    {
                        ret = false;
                    }
                    else if (GPA != test.GPA)
                    {
                        ret = false;
                    }
                    else
                    {
                        // Only this object's teachers are looked up in the other object. Each
                        // teacher's class list must match in order.
                        foreach (var teacherList in Teachers)
                        {
                            if (! test.Teachers.ContainsKey(teacherList.Key))
                            {
                                ret = false;
                                break;
                            }

                            List<string> firstTeachers = teacherList.Value;
                            List<string> secondTeachers = test.Teachers[teacherList.Key];
                            if (! CompareStringList(firstTeachers, secondTeachers))
                            {
                                ret = false;
                                break;
                            }
                        }
                    }
                }
                return ret;
            }
            #endregion
        }

        /// <summary>
        /// A more complex class to test cloning with.
        /// </summary>
        class MoreThanEverything : EverythingClass
        {
            #region Classes
            /// <summary>
            /// Job record for one company. Hired and Terminated stay null until they are set.
            /// </summary>
            class JobInfo
            {
                #region Fields
                public string Company { get; set; } = string.Empty;

                public DateTime? Hired { get; set; }

                public DateTime? Terminated { get; set; }

                public List<DateTime> Interviews { get; } = new List<DateTime>();
                #endregion

                #region Public methods
                public bool CompareProperties(JobInfo other)
                {
                    bool ret = true;
                    // Interview counts are compared before the indexed loop so that
                    // other.Interviews[i] stays in range. Dates are compared by exact DateTime
                    // value, ticks included.
                    if (! Company.Equals(other.Company))
                    {
                        ret = false;
                    }
                    else if (Interviews.Count != other.Interviews.Count)
                    {
                        ret = false;
                    }
                    else if (Hired != other.Hired)
                    {
                        ret = false;
                    }
                    else if (Terminated != other.Terminated)
                    {
                        ret = false;
                    }
                    else
                    {
                        for (int i = 0; i < Interviews.Count; ++i)
                        {
                            if (! Interviews[i].Equals(other.Interviews[i]))
                            {
                                ret = false;
                                break;
                            }
                        }
                    }

                    return ret;
                }
                #endregion
            }
            #endregion

            #region Fields
            /// <summary>
            /// Private field keyed by company and marked for Newtonsoft.Json, so the job history
            /// survives a JSON round trip.
            /// </summary>
            [JsonProperty]
            Dictionary<string, JobInfo> _jobs = new Dictionary<string, JobInfo>();

            /// <summary>
            /// Populate never sets this, so populated objects keep it null.
            /// </summary>
            public DateTime? DateGraduated { get; set; }
            #endregion

            #region Utility
            private Dictionary<string, JobInfo> GetJobs() => _jobs;
            #endregion

            #region Public methods
            /// <summary>
            /// All three recorders go through GetOrAdd, so the events for one company build up in a
            /// single JobInfo.
            /// </summary>
            public void AddJobInterview(string company, DateTime date)
            {
                GetOrAdd(company).Interviews.Add(date);
            }

            public void Hired(string company, DateTime hired)
            {
                GetOrAdd(company).Hired = hired;
            }

            public void Terminated(string company, DateTime terminated)
            {
                GetOrAdd(company).Terminated = terminated;
            }
            #endregion

            #region Private methods
            /// <summary>
            /// Creates the record with Company set on first use and returns the stored record
            /// afterwards. The key and Company stay equal unless Company is changed later.
            /// </summary>
            private JobInfo GetOrAdd(string company)
            {
                if (! _jobs.TryGetValue(company, out JobInfo? job))
                {
                    job = new JobInfo()
                    {
                        Company = company
                    };
                    _jobs.Add(company, job);
                }

                return job;
            }
            #endregion

            #region Framework Overrides
            public override void Populate()
            {
                base.Populate();
                // Builds two companies. The first gets two interviews and a hire and keeps a null
                // Terminated; the second gets three interviews, a hire and a termination, all
                // dated relative to Now.
                AddJobInterview("Welvitec", DateTime.Now.AddDays(-45));
                AddJobInterview("Welvitec", DateTime.Now.AddDays(-32));
                Hired("Welvitec", DateTime.Now.AddDays(-15));
                
                AddJobInterview("Intel", DateTime.Now.AddDays(-648));
                AddJobInterview("Intel", DateTime.Now.AddDays(-639));
                AddJobInterview("Intel", DateTime.Now.AddDays(-623));
                Hired("Intel", DateTime.Now.AddDays(-610));
                Terminated("Intel", DateTime.Now.AddDays(-63));
            }

            /// <summary>
            /// Compares two of this sort of object.
            /// </summary>
            /// <param name="other">The object to compare to.</param>
            public override bool CompareProperties(object other)
            {
                bool ret = base.CompareProperties(other);
                if (ret && (other is MoreThanEverything test))
                {
                    Dictionary<string, JobInfo>? first = GetJobs();
                    Dictionary<string, JobInfo>? second = test.GetJobs();
                    // Equal counts, plus every key of first being found in second, mean the two
                    // key sets are identical, so one loop is enough.
                    if (first.Count != second.Count)
                    {
                        ret = false;
                    }
                    else
                    {
                        foreach (var pair in first)
                        {
                            if (! second.TryGetValue(pair.Key, out JobInfo? secondJob))
                            {
                                ret = false;
                                break;
                            }

                            // ret takes each JobInfo result, and the loop stops at the first
                            // mismatch.
                            ret = pair.Value.CompareProperties(secondJob);
                            if (! ret)
                            {
                                break;
                            }
                        }
                    }
                }
                return ret;
            }
            #endregion
        }

        /// <summary>
        /// An example of inherited classes.
        /// </summary>
        class StillMore : MoreThanEverything
        {
            #region Fields
            public string RetirementParty { get; set; } = null!;
            
            public DateTime RetirementDate { get; set; }
            #endregion

            #region Class methods
            /// <summary>
            /// Non-generic factory that does the same as
            /// LessThanEverything.Create&lt;StillMore&gt;().
            /// </summary>
            public static StillMore Create()
            {
                StillMore ret = new StillMore();
                ret.Populate();
                return ret;
            }

            #endregion

            #region Framework Overrides
            public override void Populate()
            {
                // The retirement fields are added after all inherited data. This class does not
                // override CompareProperties, so CompareProperties does not check these two
                // fields.
                base.Populate();
                RetirementParty = "Stanford Steak Hour";
                RetirementDate = DateTime.Now;
            }
            #endregion
        }
        
        /// <summary>
        /// The contract that Create&lt;T&gt; relies on: Populate fills an instance with data, and
        /// CompareProperties checks it against another object.
        /// </summary>
        interface IEverything
        {
            void Populate();

            bool CompareProperties(object other);
        }

        /// <summary>
        /// Set at the start of each StripExtension test and read by the helpers to label failure
        /// messages.
        /// </summary>
        private string methodName = null!;

        [TestMethod]
        public virtual void Test_StripExtension_Valid()
        {
            methodName = "Test_StripExtension_Valid";
            // Expected behavior: the text after the last dot is returned, an input with no dot is
            // taken as the extension itself, and prepend is put in front unchanged. So
            // "yurgle.ttt.txt" gives "txt", and "txt" with "*." gives "*.txt".
            ValidateStripExtension_Equal("yurgle.txt", "", "txt");
            ValidateStripExtension_Equal("yurgle.txt", ".", ".txt");
            ValidateStripExtension_Equal("txt", "", "txt");
            ValidateStripExtension_Equal("txt", ".", ".txt");
            ValidateStripExtension_Equal("txt", "*.", "*.txt");
            ValidateStripExtension_Equal(".txtx", "", "txtx");
            ValidateStripExtension_Equal("*.txto", "", "txto");
            ValidateStripExtension_Equal("*.tzz", ".", ".tzz");
            ValidateStripExtension_Equal("c:block.com", "", "com");
            ValidateStripExtension_Equal("yurgle.ttt.txt", "", "txt");            
        }

        private void ValidateStripExtension_Equal(string extension, string prepend, string outValue)
        {
            string ret = SystemIOUtility.StripExtension(extension, prepend);
            Assert.IsTrue(ret.Equals(outValue), methodName + " invalid: " + ret + " <> " + outValue);
        }

        [TestMethod]
        public virtual void Test_StripExtension_Invalid()
        {
            methodName = "Test_StripExtension_Invalid";
            // Each case asserts that the result differs from a wrong value, such as one with a
            // lost character or a dropped prepend.
            ValidateStripExtension_Invalid("txt", "", "t");
            ValidateStripExtension_Invalid(".txt", ".", "txt");
            ValidateStripExtension_Invalid("*.txt", "*.", "txt");
            ValidateStripExtension_Invalid("*.", "", "os");
        }

        private void ValidateStripExtension_Invalid(string extension, string prepend, string outValue)
        {
            // Any exception here is reported through Assert.Fail with its message, including an
            // assertion failure thrown inside the try.
            try
            {
                Assert.IsFalse(SystemIOUtility.StripExtension(extension, prepend).Equals(outValue), 
                    methodName + " " + extension + ", " + prepend + ", " + outValue);
            }
            catch (Exception e)
            {
                Assert.Fail(methodName + " " + extension + ", " + prepend + ", " + outValue + " EXCEPTION: " + e.Message);
            }
        }

        [TestMethod]
        public virtual void Test_StripExtension_Exception()
        {
            methodName = "Test_StripExtension_Exception";
            // Empty and null input are both expected to give null rather than throw. The null!
            // only silences the nullable warning.
            ValidateStripExtension_InvalidInput("", "");
            ValidateStripExtension_InvalidInput(null!, "");
        }

        private void ValidateStripExtension_InvalidInput(string extension, string prepend)
        {
            Assert.IsTrue(SystemIOUtility.StripExtension(extension, prepend) == null, methodName + " failed to return null: " + extension + ", " + prepend);
        }

        [TestMethod]
        public void Validate_CloneWithJSON_SameClass_Valid()
        {
            var first = LessThanEverything.Create<StillMore>();
            StillMore? copy = FrameworkExtensions.CloneWithJSON<StillMore>(first);
            
            // Round-trips a fully populated StillMore and expects every property value to match.
            Assert.IsTrue(SystemIOUtility.HaveSamePropertiesAndValues<StillMore>(first, copy));
        }
        
        [TestMethod]
        public void Validate_HaveSamePropertiesAndValues_SameClass_Invalid()
        {
            var first = LessThanEverything.Create<StillMore>();
            StillMore copy = FrameworkExtensions.CloneWithJSON<StillMore>(first);
            // Changing only the copy must make the comparison fail. This also shows the clone is a
            // separate instance from the original.
            copy.Name = "Huzzah!";
            Assert.IsFalse(SystemIOUtility.HaveSamePropertiesAndValues<StillMore>(first, copy));
        }

        [TestMethod]
        public void Validate_CloneWithJSON_DifferentClass_Invalid()
        {
            var first = LessThanEverything.Create<StillMore>();
            MoreThanEverything? original = first;
            // Clones the StillMore into a MoreThanEverything. The original keeps its runtime type,
            // StillMore, behind the MoreThanEverything variable.
            MoreThanEverything? copy = FrameworkExtensions.CloneWithJSON<StillMore, MoreThanEverything>(first);
            // Expects HaveSamePropertiesAndValues to report these two objects as different.
            Assert.IsFalse(SystemIOUtility.HaveSamePropertiesAndValues<MoreThanEverything, MoreThanEverything>(original, copy));
        }
        [TestMethod]
        public void Validate_CloneWithJSON_DifferentClass_Valid()
        {
            var first = LessThanEverything.Create<StillMore>();
            MoreThanEverything? original = first;
            MoreThanEverything? copy = FrameworkExtensions.CloneWithJSON<StillMore, MoreThanEverything>(first);
            // CompareProperties is virtual, so this runs MoreThanEverything's override, which does
            // not cover the retirement fields. The test expects the inherited data and the jobs to
            // match.
            Assert.IsTrue(original.CompareProperties(copy));
        }
    }
}
