/*
 * These tests check the academy side of the program against a TestDatabase, mostly on the fixture
 * School builds: one term, three persons and one class. Enroll stands in for the enrolment form
 * and returns the new enrolment's id. Each fact drives the business classes the way the screens do
 * and then checks the outcome through their getters or through raw SQL via db.Scalar. The
 * calculator fact needs no database. The settings fact opens an empty database of its own, and its
 * provider part runs after that database is disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Peltavex.Business.Academy;
using Peltavex.Business.Academy.Settings;
using Peltavex.Business.Common;
using Peltavex.Business.Common.Settings;
using Peltavex.Business.Person;
using Peltavex.DataLayer.Academy;
using Peltavex.Framework.Settings;
using Peltavex.ViewModels.Academy;
using Peltavex.ViewModels.Academy.Enums;
using Peltavex.Utility.Extensions;
using Peltavex.ViewModels.Common;
using Peltavex.ViewModels.Common.Enums;
using Peltavex.ViewModels.Person;
using Xunit;

namespace Peltavex.Tests
{
    // Jobs 19 to 24: classes, fees, sessions, enrolment, attendance, settings.
    public class AcademyTests
    {
        /// <summary>
        /// A term, a teacher (person 1) and two students (persons 2 and 3), as the wider program makes
        /// them, and class 1 of the teacher: 4 sessions at 2,000,000.
        /// </summary>
        private static TestDatabase School()
        {
            // The term goes in by raw SQL before anything refers to it, because the class below is
            // saved with IdTerm = 1 and the later term checks assume this row is term 1.
            var db = new TestDatabase();
            db.Execute("INSERT INTO tbl_Term (TermName, IsActive) VALUES (N'پاییز ۱۴۰۵', 1)");
            var persons = new PersonBLL();
            // Saving the persons in this order gives the ids the tests depend on: the teacher is
            // person 1, the students are persons 2 and 3.
            foreach (var name in new[] { "مهندس رضایی", "سارا", "علی" })
            {
                // Code and mobile come from each name's length (11, 4 and 3), so the three persons
                // get distinct values.
                persons.Save(new PersonInfo { Code = name.Length.ToString(), Name = name, MainMobile = "0912000000" + name.Length, DateEshterak = "1405/01/01" }, true, db.ConnectionString);
            }

            // Capacity 20 and fee 2,000,000 feed the remaining-capacity check and the priced
            // enrolment in later facts.
            new ClassBLL().Save(new ClassInfo
            {
                IdTerm = 1, ClassCode = "C1", ClassName = "پایتون", IdTeacher = 1, Capacity = 20, TotalSessions = 3,
                TuitionFee = 2000000, StartDate = "1405/09/01", EndDate = "1405/09/30", IsActive = true, Description = "", UserNew = "admin"
            }, true, db.ConnectionString);
            return db;
        }

        /// <summary>
        /// Enrolls a person in class 1, with no financial lines by default. BaseAmount is fixed at
        /// the class fee; only FinalAmount can be changed.
        /// </summary>
        private static long Enroll(TestDatabase db, int idPerson, List<EnrollmentItemInfo> items = null, decimal finalAmount = 2000000)
        {
            var info = new EnrollmentInfo { IdClass = 1, IdPerson = idPerson, RegisterDate = "1405/09/01", BaseAmount = 2000000, FinalAmount = finalAmount, IsActive = true, UserNew = "admin" };
            new EnrollmentBLL().Save(info, items ?? new List<EnrollmentItemInfo>(), true, db.ConnectionString);
            // The id is read back from info after Save, so Save must fill IdEnrollment for callers
            // to use.
            return info.IdEnrollment;
        }

        [Fact]
        public void ClassesAreSavedWithOrWithoutTeacherUpdatedAndListed()
        {
            using (var db = School())
            {
                var classes = new ClassBLL();
                classes.Save(new ClassInfo { IdTerm = 1, ClassCode = "C2", ClassName = "جاوا", Capacity = 10, StartDate = "1405/09/01", EndDate = "1405/12/01", IsActive = true, Description = "", UserNew = "admin" }, true, db.ConnectionString);
                // Assert.Throws matches the exact type, so the business layer must throw a plain
                // Exception for this save, which lacks the code, dates and user given above.
                Assert.Throws<Exception>(() => classes.Save(new ClassInfo { IdTerm = 1, ClassName = "پایتون", IdTeacher = 1 }, true, db.ConnectionString));

                // The second class saved gets id 2. It was saved without IdTeacher, which must
                // come back as null rather than 0.
                ClassInfo java = classes.GetClass(2, db.ConnectionString);
                Assert.Null(java.IdTeacher);
                java.Capacity = 12;
                java.UserEdit = "editor";
                classes.Save(java, false, db.ConnectionString);
                Assert.Equal(12, classes.GetClass(2, db.ConnectionString).Capacity);
                Assert.Equal("editor", db.Scalar("SELECT UserEdit FROM tbl_Class WHERE IdClass = 2"));
                Assert.Equal("مهندس رضایی", classes.GetClass(1, db.ConnectionString).TeacherName);
                Assert.Equal(2, classes.GetClasses(db.ConnectionString).Rows.Count);

                // Two enrolments against capacity 20 give the expected counts of 2 enrolled and 18
                // remaining.
                Enroll(db, 2);
                Enroll(db, 3);
                var management = new ClassManagementBLL();
                // With argument 1 the management list holds only the first class, so Assert.Single
                // also fails if the second class appears.
                ClassManagementListVM python = Assert.Single(management.GetClasses(1, db.ConnectionString));
                Assert.Equal((2, 18), (python.EnrollmentCount, python.RemainingCapacity));
                Assert.Equal(new[] { "سارا", "علی" }, management.GetStudents(1, db.ConnectionString).Select(x => x.PersonName));

                // Making term 2 the current one leaves the other terms as they were.
                db.Execute("INSERT INTO tbl_Term (TermName, IsActive) VALUES (N'زمستان ۱۴۰۵', 0), (N'بهار ۱۴۰۶', 0)");
                var terms = new TermDAL();
                // SetActiveTerm runs before SetCurrentTerm, the order the term screen is expected
                // to follow.
                terms.SetActiveTerm(db.ConnectionString);
                terms.SetCurrentTerm(2, db.ConnectionString);
                Assert.Equal(2, terms.GetCurrentTermId(db.ConnectionString));
            }
        }

        [Fact]
        public void FeesAreDefinedAndAttachedToAClass()
        {
            using (var db = School())
            {
                var fees = new FinancialItemBLL();
                // The name is padded with spaces so that the duplicate check in the next save must
                // see through the trimming.
                fees.Save(new FinancialItemInfo { Name = " تخفیف ", EffectType = 2, CalculationType = 2, CalculationOrder = 2, IsActive = true, UserName = "admin" }, true, db.ConnectionString);
                fees.Save(new FinancialItemInfo { Name = "بیمه", EffectType = 1, CalculationType = 1, CalculationOrder = 1, IsActive = true, UserName = "admin" }, true, db.ConnectionString);
                // The same name without padding is refused, and the listing that follows shows the
                // stored name trimmed.
                Assert.Throws<Exception>(() => fees.Save(new FinancialItemInfo { Name = "تخفیف", UserName = "admin" }, true, db.ConnectionString));
                // The second fee saved is listed first.
                Assert.Equal(new[] { "بیمه", "تخفیف" }, fees.GetFinancialItems(db.ConnectionString).Rows.Cast<DataRow>().Select(r => r["Name"]));

                var classFees = new ClassFinancialItemBLL();
                classFees.Save(new ClassFinancialItemInfo { IdClass = 1, IdFinancialItem = 1, CalculationValue = 10, IsActive = true, UserNew = "admin" }, true, db.ConnectionString);
                // Attaching the same fee to the same class a second time throws, even with a
                // different value.
                Assert.Throws<Exception>(() => classFees.Save(new ClassFinancialItemInfo { IdClass = 1, IdFinancialItem = 1, CalculationValue = 5, UserNew = "admin" }, true, db.ConnectionString));
                DataRow row = (DataRow)Assert.Single(classFees.GetClassFinancialItems(1, db.ConnectionString).Rows);
                // Fee 1 is the discount saved first; its CalculationType 2 is shown by its
                // description.
                Assert.Equal(("تخفیف", "درصد", 10m), ((string)row["FinancialItemName"], (string)row["CalculationTypeName"], (decimal)row["CalculationValue"]));
                // A stored type by its description; a number that no type has reads as itself.
                Assert.Equal(("درصد", "0"), (((CalculationType)2).GetDescription(), ((CalculationType)0).GetDescription()));

                // Only the two rows with ItemFound 1 come back from GetItems(1), sorted by title.
                db.Execute("INSERT INTO tbl_Item (DescItem, ItemFound) VALUES (N'متر', 1), (N'عدد', 1), (N'کیلو', 2)");
                List<LookupItem> units = new ItemBLL().GetItems(1, db.ConnectionString);
                Assert.Equal(new[] { "عدد", "متر" }, units.Select(x => x.Title));
            }
        }

        [Fact]
        public void SessionsFollowTheWeeklyScheduleAndCalendar()
        {
            using (var db = School())
            {
                // The schedule writes the weekday names with Arabic letters, the calendar with Persian ones.
                db.Execute("INSERT INTO tbl_ClassSchedule (IdClass, DayOfWeek, StartTime, EndTime) VALUES (1, N'يكشنبه', '16:00', '18:00'), (1, N'سه‌شنبه', '10:00', '12:00')");
                // The names are repeated by (day - 1) % 7, so days 1 and 8 are the first weekday
                // name, days 2 and 9 the second, days 4 and 11 the fourth.
                string[] names = { "شنبه", "یکشنبه", "دوشنبه", "سه‌شنبه", "چهارشنبه", "پنجشنبه", "جمعه" };
                for (int day = 1; day <= 14; day++)
                {
                    // Day 9 is flagged as a holiday, so the generator must skip it even though it
                    // matches the schedule.
                    db.Execute(
                        "INSERT INTO ComTaghvimKari (rozTaghvimShamsi, rozTaghvimMiladi, nameRoz, isHoliday) VALUES (@Shamsi, @Miladi, @Name, @Holiday)",
                        ("@Shamsi", "1405/09/" + day.ToString("00")), ("@Miladi", new DateTime(2026, 11, 21).AddDays(day)),
                        ("@Name", names[(day - 1) % 7]), ("@Holiday", day == 9));
                }

                // Three rows come back, the count School set as TotalSessions. They fall on days 2
                // and 4, then day 11, because day 9 is a holiday.
                DataTable sessions = new SessionGeneratorBLL().GenerateSessions(1, db.ConnectionString);
                Assert.Equal(new[] { "1405/09/02", "1405/09/04", "1405/09/11" }, sessions.Rows.Cast<DataRow>().Select(r => r["SessionDate"]));
                // The row uses the calendar's Persian spelling of the day name, so the match
                // against the schedule's Arabic letters must normalise them.
                Assert.Equal(("یکشنبه", "16:00"), (sessions.Rows[0]["DayOfWeek"], sessions.Rows[0]["StartTime"]));

                db.Execute("INSERT INTO tbl_ClassSession (IdClass, SessionNo, SessionDate) VALUES (1, 1, '1405/09/02'), (1, 2, '1405/09/04')");
                var classSessions = new ClassSessionBLL();
                // Only session 1 is marked, so only its title gets the held suffix.
                classSessions.MarkSessionAsHeld(1, "admin", db.ConnectionString);
                DataTable listed = classSessions.GetClassSessions(1, db.ConnectionString);
                Assert.Equal(new[] { "1 - 1405/09/02 - برگزارشده", "2 - 1405/09/04" }, listed.Rows.Cast<DataRow>().Select(r => r["SessionTitle"]));
            }
        }

        [Fact]
        public void EnrolmentIsPricedSavedWithItsLinesReadAndDeleted()
        {
            using (var db = School())
            {
                new FinancialItemBLL().Save(new FinancialItemInfo { Name = "تخفیف", EffectType = 2, CalculationType = 2, CalculationOrder = 1, IsActive = true, UserName = "admin" }, true, db.ConnectionString);
                new ClassFinancialItemBLL().Save(new ClassFinancialItemInfo { IdClass = 1, IdFinancialItem = 1, CalculationValue = 10, IsActive = true, UserNew = "admin" }, true, db.ConnectionString);

                // 10% of 2,000,000 is a decrease of 200,000, leaving 1,800,000.
                EnrollmentFinancialResult fee = new EnrollmentFinancialEngineBLL().Generate(1, 2000000, db.ConnectionString);
                Assert.Equal((200000m, 1800000m), (fee.Summary.TotalDecrease, fee.Summary.FinalAmount));

                // The engine's lines and final amount are saved with the enrolment, so
                // GetEnrollmentItems must return the priced line.
                long id = Enroll(db, 2, fee.Items, fee.Summary.FinalAmount);
                var enrollments = new EnrollmentBLL();
                EnrollmentInfo read = enrollments.GetEnrollment(id, db.ConnectionString);
                Assert.Equal(("سارا", "پایتون", "مهندس رضایی", 1800000m), (read.PersonName, read.ClassName, read.TeacherName, read.FinalAmount));
                EnrollmentItemInfo line = Assert.Single(new EnrollmentItemBLL().GetEnrollmentItems(id, db.ConnectionString));
                Assert.Equal(("تخفیف", 200000m, 2000000m, (short)1), (line.FinancialItemName, line.Amount, line.BaseAmount, line.CalculationOrder));
                // A second enrolment of person 2 in the same class is refused.
                Assert.Throws<Exception>(() => Enroll(db, 2));

                enrollments.Delete(id, db.ConnectionString);
                Assert.Null(enrollments.GetEnrollment(id, db.ConnectionString));
                // Deleting the enrolment also removes its lines from Edu_EnrollmentItem.
                Assert.Equal(0L, db.Scalar("SELECT COUNT(*) FROM Edu_EnrollmentItem"));

                // The header alone, with no description entered.
                int idHeader = enrollments.SaveEnrollment(new EnrollmentInfo { IdClass = 1, IdPerson = 3, RegisterDate = "1405/09/02", IsActive = true, UserNew = "admin" }, null, db.ConnectionString);
                Assert.Equal("علی", enrollments.GetEnrollment(idHeader, db.ConnectionString).PersonName);
            }
        }

        [Fact]
        public void CalculatorChainsFixedAndPercentIncreasesAndDecreases()
        {
            var items = new List<EnrollmentItemInfo>
            {
                new EnrollmentItemInfo { CalculationOrder = 2, EffectType = 2, CalculationType = 1, CalculationValue = 50 },
                new EnrollmentItemInfo { CalculationOrder = 1, EffectType = 1, CalculationType = 2, CalculationValue = 10 },
                new EnrollmentItemInfo { CalculationOrder = 3, EffectType = 1, CalculationType = 1, CalculationValue = 25 },
                new EnrollmentItemInfo { CalculationOrder = 4, EffectType = 2, CalculationType = 2, CalculationValue = 20 }
            };

            // Items are applied by CalculationOrder, not list order. EffectType 1 adds and 2
            // subtracts. CalculationType 1 is a fixed amount and 2 a percent of the running total.
            FinancialCalculationResult result = new EnrollmentCalculatorBLL().Calculate(1000, items);

            // 1000 +10% = 1100, -50 = 1050, +25 = 1075, -20% = 860.
            Assert.Equal((125m, 265m, 860m), (result.TotalIncrease, result.TotalDecrease, result.FinalAmount));
            // Calculate writes each line's Amount back into the passed items. The percent on order
            // 4 is 20% of 1075, which is 215.
            Assert.Equal(new[] { 100m, 50m, 25m, 215m }, items.OrderBy(x => x.CalculationOrder).Select(x => x.Amount));
        }

        [Fact]
        public void AttendanceIsSavedReadAndSavedAgainWithoutDuplicates()
        {
            using (var db = School())
            {
                Enroll(db, 2);
                Enroll(db, 3);
                db.Execute("INSERT INTO tbl_ClassSession (IdClass, SessionNo, SessionDate) VALUES (1, 1, '1405/09/02')");
                var attendance = new AttendanceBLL();

                // Before anything is saved, every student defaults to Present and IsSaved is
                // false.
                List<AttendanceStudentVM> students = attendance.GetStudentsBySession(1, db.ConnectionString);
                Assert.All(students, s => Assert.Equal(AttendanceStatusType.Present, s.AttendanceStatus));
                // Index 1 is person 3, as the name lookup below confirms, so GetStudentsBySession
                // must keep the same order on every call.
                students[1].AttendanceStatus = AttendanceStatusType.Absent;
                attendance.SaveAttendances(students, "admin", db.ConnectionString);

                List<AttendanceStudentVM> saved = attendance.GetStudentsBySession(1, db.ConnectionString);
                // After saving, every row reads back as saved, which lets the next SaveAttendances
                // update rows instead of inserting them.
                Assert.All(saved, s => Assert.True(s.IsSaved));
                Assert.Equal(AttendanceStatusType.Absent, saved.Single(s => s.PersonName == "علی").AttendanceStatus);

                saved[1].AttendanceStatus = AttendanceStatusType.Late;
                attendance.SaveAttendances(saved, "admin", db.ConnectionString);
                // A second save of the same two students must still leave two rows, one per
                // student and session.
                Assert.Equal(2L, db.Scalar("SELECT COUNT(*) FROM Edu_Attendance"));
                Assert.Equal(AttendanceStatusType.Late, attendance.GetStudentsBySession(1, db.ConnectionString)[1].AttendanceStatus);
            }
        }

        [Fact]
        public void SettingsAreKeptPerKeyAndEducationDeclaresItsOwn()
        {
            using (var db = new TestDatabase())
            {
                var settings = new SettingBLL();
                // Each setting is stored under a key plus the two numbers 1405 and 7 and the user.
                // Load must be called with the same numbers to read it back.
                settings.Save(new SettingModel { Key = "Enrollment.CodeMode", Value = "Manual" }, 1405, 7, "admin", db.ConnectionString);
                settings.Save(new SettingModel { Key = "Financial.Tax.Enabled", Value = "True" }, 1405, 7, "admin", db.ConnectionString);

                var stored = settings.Load(1405, 7, db.ConnectionString).ToDictionary(x => x.SettingKey, x => x.SettingValue);
                Assert.Equal(2, stored.Count);
                Assert.Equal("Manual", stored["Enrollment.CodeMode"]);
                // Load returns only keys that were saved. An undefined or unsaved key such as the
                // tax percent is simply absent, not filled with a default.
                Assert.False(stored.ContainsKey("Financial.Tax.Percent"));
            }

            // The provider needs no database; it returns its definitions in declared order.
            List<SettingDefinition> definitions = new EducationSettingProvider().GetDefinitions();
            Assert.Equal(new[] { "Enrollment.CodeMode", "Enrollment.AutoGenerateCode", "Financial.Tax.Enabled", "Financial.Tax.Percent" }, definitions.Select(d => d.Key));
            // The first definition is a choice list with two keys.
            Assert.Equal(new[] { "Manual", "YearSequence" }, definitions[0].Items.Select(i => i.Key));
            // The fourth is a number editor whose default is the string "10".
            Assert.Equal((SettingEditorType.Number, "10"), (definitions[3].EditorType, definitions[3].DefaultValue));
        }
    }
}
