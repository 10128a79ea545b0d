-- SolroNor: представления для отчётов (001_FendevikReports/src/DataModel: FillingPrice, TransactionWithSpent,
-- TransactionWithBalance, Transaction). Мастер WizardUpdater выполняет этот скрипт после DataBaseCreateScript_PSQL.sql
-- (ресурс WizardUpdater.Scripts.update_views_fendevik.sql); CREATE OR REPLACE - скрипт можно выполнять повторно.
-- Даты в таблицах - ticks (100 нс от 0001-01-01), в timestamp они переводятся так:
-- timestamp '0001-01-01' + (ticks / 10) * interval '1 microsecond'.

-- Пополнения счетов организаций (действующие)
CREATE OR REPLACE VIEW vw_transactions AS
SELECT accounttransactions.id, accounttransactions.id_org, accounttransactions.comment, accounttransactions.sum, accounttransactions.date_add
FROM accounttransactions
WHERE accounttransactions.deleted = 1;

-- Заправки с ценой: организация заправки - организация автомобиля, иначе пользователя; цена - последняя
-- действующая на момент заправки цена этой организации на это топливо, иначе цена по умолчанию (организация 0).
CREATE OR REPLACE VIEW vw_fillingprices AS
SELECT f.id,
       f.id_controller,
       f.id_user,
       f.id_car,
       f.id_fuel,
       f.date_time,
       ft.short_name AS fuel_name,
       f.litre::numeric AS litre,
       (SELECT p.price
          FROM fuelprices p
         WHERE p.id_fueltype = f.id_fuel
           AND p.deleted <> 0
           AND p.date_add <= f.date_time
           AND p.id_org IN (0, COALESCE(og.id_org, 0))
         ORDER BY (p.id_org = 0), p.date_add DESC, p.id DESC
         LIMIT 1)::numeric AS price,
       f.fill_dosimeter,
       og.id_org,
       c.number AS car_number,
       c.model AS car_model,
       u.full_name AS user_full_name,
       u.type AS user_type,
       u.type_auth AS user_type_auth,
       u.rfid_key AS user_rfid_key,
       u.note AS user_note,
       u.contract AS user_contract,
       c.type_auth AS car_type_auth,
       c.rfid_key AS car_rfid_key,
       c.contract AS car_contract,
       o.short_name AS org_short_name,
       o.inn AS org_inn,
       o.kpp AS org_kpp
FROM fillings f
LEFT JOIN users u ON u.id = f.id_user
LEFT JOIN cars c ON c.id = f.id_car
CROSS JOIN LATERAL (SELECT COALESCE(NULLIF(c.id_org, 0), NULLIF(u.id_org, 0)) AS id_org) og
LEFT JOIN organizations o ON o.id = og.id_org
LEFT JOIN fuels_type ft ON ft.id = f.id_fuel;

-- Пополнение и израсходованное по нему: период пополнения - от его даты до следующего пополнения
-- той же организации (у последнего - до текущего момента), расход - стоимость заправок организации за период.
CREATE OR REPLACE VIEW vw_transactions_spent AS
WITH t AS (
    SELECT id, id_org, sum, date_add,
           LEAD(date_add) OVER (PARTITION BY id_org ORDER BY date_add, id) AS next_add
      FROM accounttransactions
     WHERE deleted = 1
)
SELECT t.id AS id_transaction,
       t.id_org,
       t.sum::double precision AS summ,
       COALESCE((SELECT SUM(fp.litre * fp.price)
                   FROM vw_fillingprices fp
                  WHERE fp.id_org = t.id_org
                    AND fp.price IS NOT NULL
                    AND fp.date_time >= t.date_add
                    AND (t.next_add IS NULL OR fp.date_time < t.next_add)), 0)::double precision AS spent,
       timestamp '0001-01-01' + (t.date_add / 10) * interval '1 microsecond' AS period_start,
       CASE WHEN t.next_add IS NULL THEN localtimestamp
            ELSE timestamp '0001-01-01' + (t.next_add / 10) * interval '1 microsecond' END AS period_end
FROM t;

-- Нарастающий итог по организации на конец периода каждого пополнения: пополнено, израсходовано, остаток.
CREATE OR REPLACE VIEW vw_transaction_balance AS
SELECT s.id_transaction,
       s.id_org,
       SUM(s.summ) OVER w AS total,
       SUM(s.spent) OVER w AS spent,
       SUM(s.summ) OVER w - SUM(s.spent) OVER w AS balance,
       s.period_end
FROM vw_transactions_spent s
WINDOW w AS (PARTITION BY s.id_org ORDER BY s.period_start, s.id_transaction);

-- Заправки организаций, сведённые по дню (месяцу), топливу и цене - для выгрузки XML по организациям
-- (ReportContext.Fillings_days/Fillings_months): литры, стоимость, дата начала периода.
CREATE OR REPLACE VIEW fillings_day AS
SELECT row_number() OVER (ORDER BY g.id_org, g.fulldate, g.fuel_name, g.price)::bigint AS id, g.*
FROM (SELECT fp.id_org,
             date_trunc('day', timestamp '0001-01-01' + (fp.date_time / 10) * interval '1 microsecond') AS fulldate,
             fp.fuel_name,
             fp.price::double precision AS price,
             SUM(fp.litre)::double precision AS litresum,
             SUM(fp.litre * fp.price)::double precision AS summ
        FROM vw_fillingprices fp
       WHERE fp.id_org IS NOT NULL
       GROUP BY 1, 2, 3, 4) g;

CREATE OR REPLACE VIEW fillings_month AS
SELECT row_number() OVER (ORDER BY g.id_org, g.fulldate, g.fuel_name, g.price)::bigint AS id, g.*
FROM (SELECT fp.id_org,
             date_trunc('month', timestamp '0001-01-01' + (fp.date_time / 10) * interval '1 microsecond') AS fulldate,
             fp.fuel_name,
             fp.price::double precision AS price,
             SUM(fp.litre)::double precision AS litresum,
             SUM(fp.litre * fp.price)::double precision AS summ
        FROM vw_fillingprices fp
       WHERE fp.id_org IS NOT NULL
       GROUP BY 1, 2, 3, 4) g;
