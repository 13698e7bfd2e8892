/*
 * Reads two lists for class management. The first holds a term's active classes with their
 * teacher, capacity and active enrollment count. The second holds one class's active enrollments
 * with each person's name, mobile and final amount. Each method fills a new list from a
 * SqlDataReader over its own connection and returns it, and an empty list means no rows matched.
 */
using System;
using System.Data.SqlClient;
using Peltavex.ViewModels.Academy;
using System.Collections.Generic;


namespace Peltavex.DataLayer.Academy
{
    public class ClassManagementDAL
    {
        // مدیریت کلاس ها

        public List<ClassManagementListVM>
            GetClasses(int termId,string connectionString)
        {
            List<ClassManagementListVM> list =
                new List<ClassManagementListVM>();

            using (SqlConnection conn =
                new SqlConnection(connectionString))

            {
                // The LEFT JOIN keeps classes that have no active enrollments. Putting E.IsActive
                // = 1 in the ON clause rather than in WHERE is what keeps them, and
                // COUNT(E.IdEnrollment) counts only matched rows, so such a class gets 0. For
                // example, a class with three active and one inactive enrollment shows 3. A class
                // whose IdTeacher matches no tbl_Moshtarek row is dropped by the INNER JOIN.
                string sql = @"
                SELECT

                      C.IdClass,

                      C.ClassName,

                      P.NameMoshtarek  AS TeacherName,

                      C.Capacity,

                      COUNT(E.IdEnrollment) AS EnrollmentCount

                FROM tbl_Class C

                INNER JOIN tbl_Moshtarek P
                        ON P.IdMoshtarek  = C.IdTeacher

                LEFT JOIN Edu_Enrollment E
                       ON E.IdClass = C.IdClass
                      AND E.IsActive = 1

                WHERE

                      C.IdTerm = @IdTerm

                AND

                      C.IsActive = 1

                GROUP BY

                      C.IdClass,
                      C.ClassName,
                      P.NameMoshtarek ,
                      C.Capacity

                ORDER BY

                      C.ClassName";

                using (SqlCommand cmd = new SqlCommand(sql, conn))

                {
                    cmd.Parameters.AddWithValue("@IdTerm", termId);

                    conn.Open();

                    SqlDataReader reader =

                        cmd.ExecuteReader();

                    // Each reader row becomes one ClassManagementListVM, and the list keeps the
                    // SQL order by class name.
                    while (reader.Read())
                    {
                        list.Add(

                            new ClassManagementListVM

                            {
                                IdClass =

                                    Convert.ToInt32(

                                        reader["IdClass"]),

                                ClassName =

                                    reader["ClassName"].ToString(),

                                TeacherName =

                                    reader["TeacherName"].ToString(),

                                Capacity =

                                    Convert.ToInt32(

                                        reader["Capacity"]),

                                EnrollmentCount =

                                    Convert.ToInt32(

                                        reader["EnrollmentCount"])
                            });
                    }
                }
            }

            return list;
        }

        //لیست دانشجوهای کلاس 

        public List<ClassStudentListVM>
            GetStudents(long classId, string connectionString)
        {
            List<ClassStudentListVM> list =
                new List<ClassStudentListVM>();

            using (SqlConnection conn =
                new SqlConnection(connectionString))
            {
                // Lists only active enrollments, sorted by person name. An enrollment whose
                // IdPerson matches no tbl_Moshtarek row is left out by the INNER JOIN.
                string sql = @"
                SELECT

                    E.IdEnrollment,

                    E.IdPerson,

                    M.NameMoshtarek,

                    M.Mobile,

                    E.FinalAmount

                FROM Edu_Enrollment E

                INNER JOIN tbl_Moshtarek M
                        ON M.IdMoshtarek = E.IdPerson

                WHERE

                    E.IdClass = @IdClass

                AND

                    E.IsActive = 1

                ORDER BY

                    M.NameMoshtarek";

                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    // classId is a long here, while GetClasses returns IdClass as an int, so an id
                    // taken from that list widens without loss.
                    cmd.Parameters.AddWithValue("@IdClass", classId);
                    conn.Open();
                    SqlDataReader reader =
                        cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // IdEnrollment is read as a long and IdPerson as an int. PersonName is
                        // filled from the NameMoshtarek column.
                        list.Add(new ClassStudentListVM
                        {
                            IdEnrollment =

                                Convert.ToInt64(
                                    reader["IdEnrollment"]),

                            IdPerson =

                                Convert.ToInt32(
                                    reader["IdPerson"]),

                            PersonName =

                                reader["NameMoshtarek"]
                                .ToString(),

                            Mobile =

                                reader["Mobile"]
                                .ToString(),

                            FinalAmount =

                                Convert.ToDecimal(
                                    reader["FinalAmount"])
                        });
                    }
                }
            }

            return list;
        }
    }
}
