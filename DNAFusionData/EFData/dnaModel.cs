/*
 * An Entity Framework DbContext that exposes one DbSet per table and fine-tunes column mappings.
 * Both constructors switch database initialization off, so the context never creates or migrates
 * the schema and expects an existing database. OnModelCreating only adjusts how properties map to
 * columns and adds no tables or relationships.
 */
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using DNAFusionData.Utils;

namespace DNAFusionData.EFData
{
    public class dnaModel : DbContext
    {

       /// <summary>
       /// connstr goes straight to DbContext, which takes either a full connection string or a
       /// "name=" reference.
       /// </summary>
       public dnaModel(string connstr) : base(connstr)
        {
            Database.SetInitializer<dnaModel>(null);
        }


        /// <summary>
        /// Looks up the connection string named dnaModel in the application's configuration file.
        /// </summary>
        public dnaModel() : base("name=dnaModel")
        {
            Database.SetInitializer<dnaModel>(null);
        }


        public virtual DbSet<DNASetting> DNASettings { get; set; }
        public virtual DbSet<HostBasedMacro> HostBasedMacroes { get; set; }
        public virtual DbSet<invMdBuildings> InvMdBuildings { get; set; }
        public virtual DbSet<InvMdEvents> InvMdEvents { get; set; }
        public virtual DbSet<InvMdLocators> InvMdLocators { get; set; }
        public virtual DbSet<InvmdSiteInfo> InvMdSiteInfo { get; set; }
        public virtual DbSet<Keycard> Keycards { get; set; }
        public virtual DbSet<Personnel> Personnels { get; set; }
        public virtual DbSet<Transaction> Transactions { get; set; }

        /// <summary>
        /// Runs once per context type when the model is first built, not on every construction.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // IsUnicode(false) maps these strings to non-Unicode columns (varchar rather than
            // nvarchar on SQL Server), so characters outside the column's code page cannot be
            // stored as sent.
            modelBuilder.Entity<DNASetting>()
                .Property(e => e.KeyName)
                .IsUnicode(false);

            modelBuilder.Entity<DNASetting>()
                .Property(e => e.SettingName)
                .IsUnicode(false);

            modelBuilder.Entity<DNASetting>()
                .Property(e => e.StationName)
                .IsUnicode(false);

            modelBuilder.Entity<DNASetting>()
                .Property(e => e.OperatorName)
                .IsUnicode(false);

            modelBuilder.Entity<DNASetting>()
                .Property(e => e.StringSetting1)
                .IsUnicode(false);

            modelBuilder.Entity<DNASetting>()
                .Property(e => e.StringSetting2)
                .IsUnicode(false);

            modelBuilder.Entity<DNASetting>()
                .Property(e => e.StringSetting3)
                .IsUnicode(false);

            modelBuilder.Entity<DNASetting>()
                .Property(e => e.StringSetting4)
                .IsUnicode(false);

            modelBuilder.Entity<HostBasedMacro>()
                .Property(e => e.ExtHdwCategoryKey)
                .IsUnicode(false);

            // HasPrecision(18, 0) maps the decimal to a whole-number column of up to 18 digits, so
            // fractional parts do not survive a round trip.
            modelBuilder.Entity<Keycard>()
                .Property(e => e.KeyNumber)
                .HasPrecision(18, 0);

            modelBuilder.Entity<Keycard>()
                .Property(e => e.HotStamp)
                .HasPrecision(18, 0);

            modelBuilder.Entity<Keycard>()
                .Property(e => e.LastAccessHdwaddr)
                .IsUnicode(false);

            modelBuilder.Entity<Keycard>()
                .Property(e => e.MobileID)
                .IsUnicode(false);

            modelBuilder.Entity<Transaction>()
                .Property(e => e.KeyNumber)
                .HasPrecision(18, 0);

            modelBuilder.Entity<Transaction>()
                .Property(e => e.PackedAddress)
                .HasPrecision(18, 0);

            // IsFixedLength maps to a fixed-width char column, so values read back can carry
            // trailing padding.
            modelBuilder.Entity<Transaction>()
                .Property(e => e.HdwAddr)
                .IsFixedLength()
                .IsUnicode(false);
        }
    }
}
