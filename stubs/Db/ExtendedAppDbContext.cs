// Stand-in for MyAppExt.Db.Contexts (not served here): the EF Core context for currencies and exchange rates.
using Microsoft.EntityFrameworkCore;
using MyApp.Domain.Entities;

namespace MyAppExt.Db.Contexts;

public class ExtendedAppDbContext(DbContextOptions<ExtendedAppDbContext> options) : DbContext(options)
{
    public DbSet<Moneda> Monedes => Set<Moneda>();
    public DbSet<MonedaCanvi> MonedaCanvis => Set<MonedaCanvi>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelBuilder.Entity<Moneda>(e =>
        {
            e.HasKey(m => m.CodiMoneda);
            e.HasIndex(m => m.Id).IsUnique();
            e.HasMany(m => m.Canvis).WithOne().HasForeignKey(c => c.CodiMonedaOrigen).OnDelete(DeleteBehavior.Cascade);
        });
        modelBuilder.Entity<MonedaCanvi>(e =>
        {
            e.HasKey(c => c.Id);
            // Sqlite keeps decimals as TEXT, which stays exact; the precision documents the intent.
            e.Property(c => c.Canvi).HasPrecision(18, 6);
            e.Property(c => c.Factor).HasPrecision(18, 6);
        });
    }
}
