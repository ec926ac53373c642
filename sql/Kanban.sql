-- Kanban database (PostgreSQL). Loaded by stubs/sqlserver.sh; safe to load again into an
-- existing database: nothing here drops or empties anything.
-- Names are unquoted, as the program's SQL writes them, so PostgreSQL folds them to lower case.
-- Dates are timestamps (null while unset); flags are int 0/1; people are text, '' while unset.
set client_encoding = 'UTF8';
set client_min_messages = warning;

-- 作业指导书 (SOP document), bill type 3305: header
create table if not exists Gy_SOPBillMain (
    HInterID     bigint    not null primary key,
    HBillNo      text      not null default '',
    HBillType    text      not null default '3305',
    HDate        timestamp,
    HYear        int       not null default 0,
    HPeriod      int       not null default 0,
    HName        text      not null default '',
    HMaterID     bigint    not null default 0,
    HUnitID      bigint    not null default 0,
    HStandard    int       not null default 0,
    HUseFlag     int       not null default 0,
    HUseMan      text      not null default '',
    HUseDate     timestamp,
    HRemark      text      not null default '',
    HMaker       text      not null default '',
    HMakeDate    timestamp,
    HChecker     text      not null default '',
    HCheckDate   timestamp,
    HCloseMan    text      not null default '',
    HCloseDate   timestamp,
    HDeleteMan   text      not null default '',
    HDeleteDate  timestamp,
    HUpDater     text      not null default '',
    HUpDateDate  timestamp
);

-- its process steps
create table if not exists Gy_SOPBillSub (
    HInterID        bigint not null,
    HEntryID        bigint not null,
    HProcNo         int    not null default 0,
    HProcID         bigint not null default 0,
    HCenterID       bigint not null default 0,
    HWorkStationID  bigint not null default 0,
    HRemark         text   not null default '',
    primary key (HInterID, HEntryID)
);

-- files attached to a process step
create table if not exists Gy_SOPBillSub2 (
    HInterID  bigint not null,
    HEntryID  bigint not null,
    HFileID   bigint not null,
    primary key (HInterID, HEntryID, HFileID)
);

-- the attachment database HX_LCEIFile of SQL Server is a schema here (HX_LCEIFile..Gy_SOPFile)
create schema if not exists HX_LCEIFile;

create table if not exists HX_LCEIFile.Gy_SOPFile (
    HFileID    bigint not null primary key,
    HFileName  text   not null default '',
    HFile      bytea
);

-- base records, maintained by other parts of the ERP
create table if not exists Gy_Material (
    HItemID  bigint not null primary key,
    HNumber  text   not null default '',
    HName    text   not null default '',
    HModel   text   not null default '',
    HUnitID  bigint not null default 0
);

create table if not exists Gy_Unit (
    HItemID  bigint not null primary key,
    HNumber  text   not null default '',
    HName    text   not null default ''
);

create table if not exists Gy_Process (
    HItemID  bigint not null primary key,
    HNumber  text   not null default '',
    HName    text   not null default ''
);

create table if not exists Gy_WorkCenter (
    HItemID  bigint not null primary key,
    HNumber  text   not null default '',
    HName    text   not null default ''
);

create table if not exists Gy_WorkStation (
    HItemID  bigint not null primary key,
    HNumber  text   not null default '',
    HName    text   not null default ''
);

-- bill numbers: prefix and last running number by bill type
create table if not exists Xt_BillCode (
    HBillType  text   not null primary key,
    HPrefix    text   not null default '',
    HLastNo    bigint not null default 0
);

insert into Xt_BillCode (HBillType, HPrefix, HLastNo)
select '3305', 'SOP', 0
where not exists (select 1 from Xt_BillCode where HBillType = '3305');

-- board settings by form name
create table if not exists Xt_KanbanSet (
    HName           text    not null primary key,
    HTitle          text    not null default '',
    HRows           int     not null default 0,
    HPageSeconds    int     not null default 0,
    HReloadMinutes  int     not null default 0,
    HFontSize       numeric not null default 0
);

-- the day's production plan lines and the quantities reported done against them
create table if not exists Sc_WorkPlan (
    HMainID   bigint  not null,
    HSubID    bigint  not null,
    HDate     timestamp,
    HMaterID  bigint  not null default 0,
    HProcID   bigint  not null default 0,
    HPlanQty  numeric not null default 0,
    primary key (HMainID, HSubID)
);

create table if not exists Sc_WorkDone (
    HMainID  bigint  not null,
    HSubID   bigint  not null,
    HQty     numeric not null default 0
);

-- 非晶部生产看板: one row a plan line of the given date, planned against done.
-- 完成率 is the percentage done (0 when nothing is planned).
create or replace function h_p_KB_WorkPlanAndDoneReport(HDate date)
returns table (
    hmainid     bigint,
    hsubid      bigint,
    HMaterID    bigint,
    产品代码    text,
    产品名称    text,
    规格型号    text,
    工序        text,
    计划数量    numeric,
    完成数量    numeric,
    未完成数量  numeric,
    完成率      numeric
)
language sql stable
as $$
    select p.HMainID, p.HSubID, p.HMaterID,
           coalesce(m.HNumber, ''), coalesce(m.HName, ''), coalesce(m.HModel, ''),
           coalesce(c.HName, ''),
           p.HPlanQty,
           coalesce(d.HQty, 0),
           p.HPlanQty - coalesce(d.HQty, 0),
           case when p.HPlanQty = 0 then 0
                else round(coalesce(d.HQty, 0) * 100 / p.HPlanQty, 2) end
    from Sc_WorkPlan p
    left join Gy_Material m on m.HItemID = p.HMaterID
    left join Gy_Process c on c.HItemID = p.HProcID
    left join (select HMainID, HSubID, sum(HQty) as HQty
               from Sc_WorkDone group by HMainID, HSubID) d
           on d.HMainID = p.HMainID and d.HSubID = p.HSubID
    where p.HDate >= $1 and p.HDate < $1 + 1
    order by p.HMainID, p.HSubID
$$;
